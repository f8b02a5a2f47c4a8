using System.Collections.Generic;
using System.Text;

/// <summary>
/// Troop information of the player's own account: one line per entry of
/// ClientAccount.ListTroopProperty, the key's text and the value.
/// </summary>
public class UITroopWindow : UIWindow
{
    public UILabel labProperty;

    ClientAccount self
    {
        get { return AccountSet.Instance.self; }
    }

    public override void RefreshInfo()
    {
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in self.ListTroopProperty())
        {
            if (text.Length > 0)
                text.Append('\n');
            text.Append(UITextLib.Text(pair.Key) ?? pair.Key).Append(' ').Append(pair.Value);
        }
        labProperty.text = text.ToString();
    }

    void OnClick()
    {
        if (state == State.Opened)
            Close();
    }
}
