using UnityEngine;
using cslib;
using elnovik.excel;
using belratia.client;

public class UIHeroRequestStar : UIWindow {
	public UILabel lbPre;
	public UILabel lbPreStars;
	public UILabel lbDeposit;
	public UILabel lbDepositStars;
	public UIButton btPre;
	public UIButton btDeposit;

	public UILabel lbHeroName;
	public UISprite icoHero;
	public UISlider pbStar;
	public UILabel lbStar;

	public Hero hero;

	private ClientAccount account {
		get { return AccountSet.Instance.self; }
	}

	public override void RefreshInfo ()
	{
		// Without a hero nothing is redrawn, and the labels keep their earlier values.
		if (hero != null) {
			// The RequestHeroStar row, as read here: [0] is the prestige cost and [1] the deposit
			// cost. [2],[3] and [4],[5] fill the star text for each route.
			lbPre.text = string.Format ("{0}", _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [0]);
			lbPre.color = account.prestigeExp < _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [0] ? Color.red : Color.white;
			lbPreStars.text = string.Format (UITextLib.Text("ui_HeroCallon_GetStar"), _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [2], _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [3]);

			lbDeposit.text = string.Format ("{0}", _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [1]);
			lbDeposit.color = account.deposit < _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [1] ? Color.red : Color.white;
			lbDepositStars.text = string.Format (UITextLib.Text("ui_HeroCallon_GetStar"), _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [4], _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [5]);

			lbHeroName.text = ClientHero.GetHeroName(hero.id);
			ClientHero.GetHeroTexture(hero.id, icoHero);
		}
	}

	public void RefreshStarInfo (int curValue, int maxValue)
	{
		lbStar.text = string.Format ("{0}/{1}", curValue, maxValue);
		// Multiplying by 1.0f forces float division, so 3/5 gives 0.6 instead of 0.
		pbStar.sliderValue = 1.0f * curValue / maxValue;
	}

	public void Request_Star_Prestige ()
	{
		// Checked against the same cost shown on screen. The request passes route 0 for prestige
		// and 1 for deposit.
		if (account.prestigeExp < _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [0]) {
			UIMessage.instance.SendMes (UITextLib.Text("ui_Prompt_NoPrestige"));
			return;
		}
		account.RequestHeroStar (0, hero.id);
	}

	public void Request_Star_Deposit ()
	{
		if (account.deposit < _ExcelSet.Instance.calcParam.Items ["RequestHeroStar"] [1]) {
			UIMessage.instance.SendMes (UITextLib.Text("ui_Prompt_NoRMB"));
			return;
		}
		account.RequestHeroStar (1, hero.id);
	}
	void OnClick ()
	{
		Close ();
	}
}
