using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using cslib;

/// <summary>
/// List row that reports ticks straight to its list window. Unticking sends nothing.
/// </summary>
public class UIHeroStarElement1 : MonoBehaviour {
	public UISprite sprIcon;
	public UILabel labName;
	public UILabel labNum;
	public UISprite HeroStar;
	public elnovik.Material material;
	public UIHeroStarListWindow parent;
	
	private ClientAccount _account = AccountSet.Instance.current;
	private void OnClick()
	{
	}
	
	public void Refresh() {
		// The same material id keys both the material table and the hero table.
		HeroStar.spriteName = _ExcelSet.Instance.material.Items[material.id].icon;
		sprIcon.spriteName = _ExcelSet.Instance.hero.Items[material.id].prefab;
		labName.text = UITextLib.Text(material.template.name);
		labNum.text = material.num.ToString();
	}

	void OnActivate(bool check) {
		if(check) {
			parent.Check(material.id);
		} 
	}
}
