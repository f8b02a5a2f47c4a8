using UnityEngine;

public class UIDisSysterm : UIWindow
{
    public enum SysType
    {
        YanWu,
        DouJiang,
    }
    public UILabel lbSysName;
    public UILabel lbDesc;
    public UILabel lbPrompt;

    public void Show(SysType type)
    {
        // Text keys are built from the enum member name, so renaming a member needs matching text
        // keys.
        lbSysName.text = UITextLib.Text("ui_winDisSysterm_Name_" + type.ToString());
        lbDesc.text = UITextLib.Text("ui_winDisSysterm_Desc_" + type.ToString());
        lbPrompt.text = UITextLib.Text("ui_winDisSysterm_Prompt_" + type.ToString());
        Open();
    }
}
