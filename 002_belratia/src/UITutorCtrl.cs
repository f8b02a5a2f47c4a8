using UnityEngine;

/// <summary>
/// Shows a prompt effect on a button while the main tutorial value matches one of the keys listed
/// for tutorID.
/// </summary>
public class UITutorCtrl : MonoBehaviour
{
    public bool prompt_FinishReady = false;//true : for the button prompt show until finish missionthis time
    public string tutorID;
    public GameObject fxPrompt;
    int _tValue;

    bool _clicked;

    void OnEnable()
    {
        // An unknown tutorID leaves the object as it is. Below the required account level, its
        // widgets are hidden.
        if (!elnovik.excel._ExcelSet.Instance.tutorKey.Items.ContainsKey(tutorID))
            return;
        else if (elnovik.excel._ExcelSet.Instance.tutorKey.Items[tutorID].level > AccountSet.Instance.self.level)
        {
            UIMessage.SetUIWidgets(gameObject, false);
            return;
        }

        // Re-enabling clears an earlier click so the prompt can show again.
        _clicked = false;

        if (fxPrompt != null)
            fxPrompt.SetActive(false);

        // Once the main tutorial is finished, the prompt stays hidden.
        if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main) != elnovik.Account.tutorialFinishValue)
            Refresh();
        else
            UIMessage.SetUIWidgets(gameObject, true);
    }

    public void Refresh()
    {
        UIMessage.SetUIWidgets(gameObject, true);

        _tValue = TutorialLib.instance.tutorKey(TutorialLib.Type.Main);
        if (!elnovik.excel._ExcelSet.Instance.tutorKey.Items.ContainsKey(tutorID))
            return;

        string[] equalValue = elnovik.excel._ExcelSet.Instance.tutorKey.Items[tutorID].keys;
        if (fxPrompt != null && equalValue.Length > 0)
        {
            bool isequal = false;

            foreach (string key in equalValue)
            {
                // Compares the tutorial value as a decimal string. One matching key is enough, and
                // a click blocks any match.
                if (_tValue.ToString() == key && !_clicked)
                    isequal = true;
                else
                    continue;
            }
            // With a current mission, prompt_FinishReady shows the prompt regardless of
            // finishReady. Otherwise it shows only while the mission is not finishReady. This
            // never hides the prompt.
            if (belratia.client.MissionHelper.Instance.current != null)
            {
                if (prompt_FinishReady == true && isequal == true)
                {
                    fxPrompt.SetActive(true);
                }
                else if (prompt_FinishReady == false && belratia.client.MissionHelper.Instance.current.finishReady == false && isequal == true)
                {
                    fxPrompt.SetActive(true);
                }
            }
            else if (isequal)
            {
                fxPrompt.SetActive(true);
            }
        }
    }

    /// <summary>
    /// A click hides the prompt until the object is enabled again.
    /// </summary>
    void OnClick()
    {
        if (fxPrompt != null)
        {
            _clicked = true;
            fxPrompt.SetActive(false);
        }
    }
}
