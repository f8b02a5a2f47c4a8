using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;

public class UIHeroPracticeMain : UIWindow {
	public UILabel labCost_Money;
	public UILabel labCost_Times;
	public UILabel labInfo;

	private ClientAccount self{
		get{ return AccountSet.Instance.self;}
	}
	protected override void OnClosed ()
	{
		if (self != null) {
			self.attributes.changedEvent -= OnAccountChanged;
		}
	}
	/// <summary>
	/// Any account attribute change redraws all three labels, whichever key changed.
	/// </summary>
	void OnAccountChanged (Attributes attributes, byte key, object oldValue, object newValue)
	{
		RefreshInfo ();
	}
	public override void RefreshInfo ()
	{
		// Remaining tries show white above zero and red at zero or below. Money turns red when it
		// can't cover the cost.
		if (self.challengeTimes > 0) {
			labCost_Times.text = string.Format ("[ffffff]{0}[-]", self.challengeTimes);
		} else {
			labCost_Times.text = string.Format ("[ff0000]{0}[-]", self.challengeTimes);
		}
		labCost_Money.text = self.challengeCostMoney.ToString ();
		labCost_Money.color = self.money >= self.challengeCostMoney ? Color.white : Color.red;
		// The VIP row is keyed by the VIP level turned into a string.
		var vip = _ExcelSet.Instance.vip.Items[self.vip.ToString()];
		labInfo.text = string.Format (UITextLib.Text ("ui_Prompt_Challenge_reInfo"), vip.challenge, self.maxChallenge);
	}
}
