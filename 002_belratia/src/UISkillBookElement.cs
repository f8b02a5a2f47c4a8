using UnityEngine;
using belratia.client;
using elnovik;
using cslib;
using elnovik.excel;

public class UISkillBookElement : MonoBehaviour {
	public string skillID { get; private set;}
	public UILabel labName;
	public UISprite labIcon;
	public UICheckbox checkBox;
	public UILabel labNum;
	public GameObject eventReceiver;
	/// <summary>
	/// Method that SendMessage calls on eventReceiver when this element is ticked.
	/// </summary>
	public string functionName = "OnSelected";

	public void Show(string skill_id, int num) {
		skillID = skill_id;
		elnovik.excel.Skill template =_ExcelSet.Instance.skill.Items[skillID];
		labName.text = UITextLib.Text(template.name);
		labIcon.spriteName = template.icon;
		labNum.text = num.ToString();
	}


	/// <summary>
	/// Clicks anywhere on the element are forwarded so they toggle the checkbox.
	/// </summary>
	void OnClick() {
		checkBox.SendMessage("OnClick");
	}

	/// <summary>
	/// Only a tick is reported. Unticking sends nothing.
	/// </summary>
	void OnActivate(bool isChecked) {
		if(isChecked && eventReceiver != null) 
			eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
	}
}
