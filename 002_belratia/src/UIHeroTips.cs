using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;

public class UIHeroTips : UIWindow {
	public ClientHero thisHero;

	public UILabel labName;
	public UILabel labHeroOccup;
	public UILabel labCallName;
	public UILabel labLv;
	public UILabel labGrade;
	public UILabel labArmy;
	public UILabel labSill;

	public UILabel labAttr_Wu;
	public UILabel labAttr_Ti;
	public UILabel labAttr_Tong;
	public UILabel labAttr_Zhi;

	public UISlider pbAttr_Wu;
	public UISlider pbAttr_Ti;
	public UISlider pbAttr_Tong;
	public UISlider pbAttr_Zhi;

	/// <summary>
	/// Every field is blanked first. A null hero then leaves an empty panel rather than the
	/// previous hero's values.
	/// </summary>
	public override void RefreshInfo(){
		setNull();

		if(thisHero == null)
			return;
		labName.text = ClientHero.GetHeroName(thisHero as elnovik.Hero);
		labHeroOccup.text = thisHero.ProfessionName();
		labCallName.text = string.Format("{0}:{1}",UITextLib.Text("ui_Text_Zi"),UITextLib.Text(thisHero.template.title));
		labLv.text = thisHero.level.ToString();
		labArmy.text = UITextLib.Text(thisHero.soldierTemplate.name);
		labSill.text = string.Empty;
		// labGrade may be left unassigned, hence the null checks. Shows the last practice grade
		// plus one, so lastGrade 2 displays 3.
		if(labGrade!=null) labGrade.text = string.Format(UITextLib.Text("ui_practice_grade"), Client.instance.gsPractice.lastGrade+1);

		labAttr_Wu.text = cslib.Math.RoundInt(thisHero.power).ToString();
		labAttr_Ti.text = cslib.Math.RoundInt(thisHero.strength).ToString();
		labAttr_Tong.text = cslib.Math.RoundInt(thisHero.command).ToString();
		labAttr_Zhi.text = cslib.Math.RoundInt(thisHero.wits).ToString();
		
		
		// Sliders run from 0 to 1, so each attribute is divided by 100. For example, power 75
		// fills three quarters of the bar.
		pbAttr_Wu.sliderValue = thisHero.power / 100;
		pbAttr_Ti.sliderValue = thisHero.strength / 100;
		pbAttr_Tong.sliderValue = thisHero.command / 100;
		pbAttr_Zhi.sliderValue = thisHero.wits / 100;
	}

	void setNull()
	{
		labName.text = string.Empty;
		labHeroOccup.text = string.Empty;
		labCallName.text = string.Empty;
		labLv.text = string.Empty;
		labArmy.text = string.Empty;
		labSill.text = string.Empty;
		if(labGrade!=null) labGrade.text = string.Empty;
		
		labAttr_Wu.text = string.Empty;
		labAttr_Ti.text = string.Empty;
		labAttr_Tong.text = string.Empty;
		labAttr_Zhi.text = string.Empty;
		
		
		pbAttr_Wu.sliderValue = 0;
		pbAttr_Ti.sliderValue = 0;
		pbAttr_Tong.sliderValue = 0;
		pbAttr_Zhi.sliderValue = 0;
	}
}
