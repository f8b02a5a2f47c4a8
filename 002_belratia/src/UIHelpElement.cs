using UnityEngine;

public class UIHelpElement : MonoBehaviour
{
	public UILabel labTitle;
	public UILabel labContent;

	public string helpID;

	void Start()
	{
		// Text keys are built from helpID. For example, helpID "Army" reads uiHelp_Army_Title and
		// uiHelp_Army_Content.
		labTitle.text = UITextLib.Text ("uiHelp_" + helpID + "_Title");
		labContent.text = UITextLib.Text ("uiHelp_" + helpID + "_Content");
	}
}
