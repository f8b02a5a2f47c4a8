using belratia.client;
using elnovik;
using elnovik.xml;
using UnityEngine;

public class UIAddHeroNum : UIWindow
{
	public UILabel lbAddNum;

	public UILabel lbCostNum;

	public UIAddHeroNum()
	{
	}

	private ClientAccount self
	{
		get
		{
			return AccountSet.Instance.self;
		}
	}

	private void OnClick()
	{
		this.Close();
	}

	/// <summary>
	/// The cost label is marked only when deposit is short. It is never unmarked here.
	/// </summary>
	public override void RefreshInfo()
	{
		this.lbAddNum.text = "+" + _XmlSet.Instance.manorParam.global.buyHeroUpperLimitNum;
		this.lbCostNum.text = this.self.BuyHeroLimitCostDeposit.ToString();
		if (this.self.deposit < this.self.BuyHeroLimitCostDeposit)
		{
			UITextLib.MarkCostText(this.lbCostNum, false);
		}
	}

	/// <summary>
	/// Refuses when one more purchase would pass the total cap. For example, 10 bought plus 5 per
	/// purchase against a cap of 12 is refused. The window closes right after the request, without
	/// waiting for a reply.
	/// </summary>
	public void OnClick_Add()
	{
		if (this.self.buyHeroLimitNum + _XmlSet.Instance.manorParam.global.buyHeroUpperLimitNum > _XmlSet.Instance.manorParam.global.buyHeroUpperLimitTotalNum)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_AddHeroNum_Full"));
			return;
		}
		if (this.self.deposit < this.self.BuyHeroLimitCostDeposit)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
			return;
		}
		this.self.RequestBuyHeroLimit();
		this.Close();
	}
}
