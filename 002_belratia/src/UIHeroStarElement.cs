using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using cslib;

public class UIHeroStarElement : MonoBehaviour {
	public UISprite sprIcon;
	public UISprite starIcon;
	public UILabel labName;
	public UILabel labNum;
	public elnovik.Material material;
	public IHeroStarCount parent;
	
	private ClientAccount _account = AccountSet.Instance.current;
	
	public void Refresh() {
		// The material id is also used as the hero template key.
		sprIcon.spriteName = _ExcelSet.Instance.hero.Items[material.id].prefab;
		starIcon.spriteName = material.template.icon;
		labName.text = UITextLib.Text(material.template.name);
		labNum.text = material.num.ToString();
	}

	/// <summary>
	/// At the parent's maximum the tick is undone and nothing is reported upwards. Unticking is
	/// always reported.
	/// </summary>
	void OnActivate(bool check) {
		if(check)  	{
			UIMessage.SelectedShow(gameObject);
			if(parent.IsMax) {
				UIMessage.instance.SendMes(UITextLib.Text("ui_TooManyStar"));
				GetComponent<UICheckbox>().isChecked = false;
			} else {
				SendMessageUpwards("OnElementCheck",material.id, SendMessageOptions.DontRequireReceiver);
			}
		} else  {
			SendMessageUpwards("OnElementUnCheck", material.id, SendMessageOptions.DontRequireReceiver);
		}
	}
}
