using UnityEngine;

public class UIMuteOption : MonoBehaviour 
{
    public UICheckbox chkMute;

    private void Start()
    {
        if (ClientOption.GetOptinValue(ClientOption.OptionName.Mute) == 1)
        {
            this.chkMute.isChecked = true;
        }
        else
        {
            this.chkMute.isChecked = false;
        }
    }

    private void OnClick()
    {
        // Asks for mute when the stored option is 0, so each click requests the opposite of the
        // saved value.
        SfxLibrary.instance.SetMute(ClientOption.GetOptinValue(ClientOption.OptionName.Mute) == 0);

    }
}
