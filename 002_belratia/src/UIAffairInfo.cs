using belratia.client;
using elnovik;
using elnovik.excel;
using System.Collections.Generic;
using UnityEngine;

public class UIAffairInfo : UIWindow
{
	public Affair affair;

	public UILabel labName;

	public UILabel labOrderName;

	public UILabel labStar;

	public UILabel labDesc;

	public UILabel labAffairTimes;

	public UISlider pdAffairTimes;

	public UIButton btDoAffair;

	public UILabel[] affairs;

	private ClientAccount selfAccount = AccountSet.Instance.self;

	public override void RefreshInfo()
	{
		// Daily affair cap from the VIP row for the account's current VIP level.
		int affair = _ExcelSet.Instance.vip.Items[this.selfAccount.vip.ToString()].affair;
		if (this.selfAccount.affairTimes > 0)
		{
			this.labAffairTimes.text = string.Format(UITextLib.Text("ui_Prompt_AffairLeft"), this.selfAccount.affairTimes);
			// Shows the used share of the cap. For example, a cap of 5 with 2 left gives 1 - 2/5 =
			// 0.6.
			this.pdAffairTimes.sliderValue = 1f - 1f * (float)this.selfAccount.affairTimes / (float)affair;
			this.pdAffairTimes.gameObject.SetActive(true);
		}
		else
		{
			this.labAffairTimes.text = string.Empty;
			this.pdAffairTimes.gameObject.SetActive(false);
		}
		// With no affair selected, the fields are cleared, the button is hidden, and every slot
		// label shows a grey "??".
		if (this.affair == null)
		{
			this.labName.text = string.Empty;
			this.labOrderName.text = string.Empty;
			this.labStar.text = string.Empty;
			if (this.selfAccount.affairTimes <= 0)
			{
				this.labDesc.text = UITextLib.Text("ui_Prompt_AffairComplete");
			}
			else
			{
				this.labDesc.text = UITextLib.Text("Affair_Guide");
			}
			this.btDoAffair.gameObject.SetActive(false);
			UILabel[] array = this.affairs;
			for (int i = 0; i < array.Length; i++)
			{
				UILabel uILabel = array[i];
				uILabel.text = "??";
				uILabel.color = Color.grey;
			}
		}
		else
		{
			// dayAffairs keys are used as indexes into affairs, so every key must be below
			// affairs.Length. The selected affair's type is shown in green.
			foreach (KeyValuePair<int, DayAffair> current in AccountSet.Instance.self.dayAffairs)
			{
				this.affairs[current.Key].text = UIAffairInfo.GetAffairName(current.Value.AffairType);
				if (current.Value.AffairType == this.affair.type)
				{
					this.affairs[current.Key].color = Color.green;
				}
				else
				{
					this.affairs[current.Key].color = Color.grey;
				}
			}
			this.labName.text = UIAffairInfo.GetAffairName(this.affair.type);
			this.labOrderName.text = UIAffairInfo.GetAffairName(this.affair.type);
			this.labStar.text = this.affair.star.ToString();
			this.labDesc.text = this.GetAffairDesc(this.affair.type);
			this.btDoAffair.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Takes the cost from the use group, the reward from the base group, and the amount held from
	/// the account. Format args are {0} reward, {1} cost and {2} held. Unknown types leave all
	/// three at 0.
	/// </summary>
	private string GetAffairDesc(int affairType)
	{
		MaterialGroup materialGroup = _ExcelSet.Instance.materialGroup.Items[this.affair.materialGroupUse];
		MaterialGroup materialGroup2 = _ExcelSet.Instance.materialGroup.Items[this.affair.materialGroupBase];
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		switch (affairType)
		{
		case 1:
			num = materialGroup.action;
			num2 = materialGroup2.accountExp;
			num3 = this.selfAccount.actionPower;
			break;
		case 2:
			num = materialGroup.food;
			num2 = materialGroup2.loyalty;
			num3 = this.selfAccount.food;
			break;
		case 3:
			num = materialGroup.money;
			num2 = materialGroup2.prosperity;
			num3 = this.selfAccount.money;
			break;
		case 4:
			num = materialGroup.prestigeExp;
			num2 = materialGroup2.deposit;
			num3 = this.selfAccount.prestigeExp;
			break;
		case 5:
			num = materialGroup.money;
			num2 = materialGroup2.food;
			num3 = this.selfAccount.money;
			break;
		case 6:
			num = materialGroup.money;
			num2 = materialGroup2.money;
			num3 = this.selfAccount.money;
			break;
		case 7:
			num = materialGroup.food;
			num2 = materialGroup2.money;
			num3 = this.selfAccount.food;
			break;
		case 8:
			num = materialGroup.wood;
			num2 = materialGroup2.money;
			num3 = this.selfAccount.wood;
			break;
		}
		if (num <= num3)
		{
			return string.Format(UITextLib.Text(this.affair.descriptionBefore), num2, num, num3);
		}
		// When the cost exceeds the amount held, the cost gets the red color tag. For example, a
		// cost of 30 with 20 held shows as "[ff0000]30".
		return string.Format(UITextLib.Text(this.affair.descriptionBefore), num2, "[ff0000]" + num, num3);
	}

	/// <summary>
	/// Types 1 to 8 map to localized names. Any other type gives an empty string.
	/// </summary>
	public static string GetAffairName(int affairType)
	{
		switch (affairType)
		{
		case 1:
			return UITextLib.Text("AffairName_XunCha");
		case 2:
			return UITextLib.Text("AffairName_ZhenZai");
		case 3:
			return UITextLib.Text("AffairName_JianShui");
		case 4:
			return UITextLib.Text("AffairName_JiTian");
		case 5:
			return UITextLib.Text("AffairName_ChuLiang");
		case 6:
			return UITextLib.Text("AffairName_MaoYi_Money");
		case 7:
			return UITextLib.Text("AffairName_MaoYi_Food");
		case 8:
			return UITextLib.Text("AffairName_MaoYi_Wood");
		default:
			return string.Empty;
		}
	}
}
