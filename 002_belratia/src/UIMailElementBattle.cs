using UnityEngine;
using elnovik;
using elnovik.excel;

/// <summary>
/// Battle mail row for the prey, prey reward and prey resource types.
/// </summary>
public class UIMailElementBattle : UIMailElementSender
{
    /// <summary>
    /// Called twice. The first call, with received false while the sender loads, shows a
    /// placeholder and only delete; the second comes once the query returns.
    /// </summary>
    protected override void OnShow(ClientAccount sender, bool received)
    {
        labTime.text = timeDiffText;
        if (!received)
        {
            labTitle.text = "reading...";
            labRemark.text = string.Empty;
            UpdateButton(ButtonFlag.delete);
            return;
        }
        // An unlisted type keeps the placeholder from the first call.
        string type = mail.content["type"] as string;
        switch (type)
        {
            case "prey":
                FillPrey(sender);
                break;
            case "prey_reward":
                FillPreyReward(sender);
                break;
            case "prey_resource":
                FillPreyResource(sender);
                break;
        }
    }

    void FillPrey(ClientAccount sender)
    {
		labTitle.text = string.Format(UITextLib.Text("ui_mail_battle_prey"), "[0000ff]" + sender.nickname + "[000000]");
        object param = null;
        // Missing values become an empty id or 0. Present numbers must be boxed ints for the casts
        // to succeed.
        param = mail.content["product_id"]; string productID = param != null ? param as string : string.Empty;
        param = mail.content["product_num"]; int productNum = param != null ? (int)param : 0;
        param = mail.content["prosperity"]; int pPoint = param != null ? (int)param : 0;
        param = mail.content["loyalty"]; int loyalty = param != null ? (int)param : 0;
        Product pd = _ExcelSet.Instance.product.Items[productID];
        labRemark.text = string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text(pd.name), productNum);
        labRemark.text += " ";
        labRemark.text += string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text("pt_name_PreyHome"), loyalty);
        labRemark.text += " ";
        labRemark.text += string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text("pt_name_PreyStall"), pPoint);
        // Delete and attack are always offered; attention is added only for a Followed sender.
        ButtonFlag flag = ButtonFlag.delete | ButtonFlag.attack;
				Relation rel = self.GetRelation (sender.id);
        switch (rel)
        {
            case Relation.fans:
                flag |= ButtonFlag.attention;
                break;
        }
        UpdateButton(flag);
    }

    void FillPreyReward(ClientAccount sender)
    {
        labTitle.text = string.Format(UITextLib.Text("ui_mail_battle_won"), sender.nickname);
        ButtonFlag flag = ButtonFlag.none;
        // A non-empty rtv value means a reward is waiting, so receive replaces delete.
        if (string.IsNullOrEmpty(mail.content["rtv"] as string))
        {
            flag = ButtonFlag.delete;
        } else {
            flag = ButtonFlag.receive;
        }
        UpdateButton(flag);
    }

    void FillPreyResource(ClientAccount sender)
    {
        int protectLevel = elnovik.xml._XmlSet.Instance.gameConfig.ResourceProtectLevel;
        // At or below the protection level, the title names that level and no amounts are written,
        // so labRemark stays empty from the first call.
        if (self.level <= protectLevel)
        {
			labTitle.text = string.Format(UITextLib.Text("ui_mail_battle_preySafeman"), sender.nickname, protectLevel);
        }
        else
        {
            labTitle.text = string.Format(UITextLib.Text("ui_mail_battle_preyRecourse"), sender.nickname);
            object param = null;
            param = mail.content["money"]; int money = param != null ? (int)param : 0;
            param = mail.content["wood"]; int wood = param != null ? (int)param : 0;
            param = mail.content["prosperity"]; int pPoint = param != null ? (int)param : 0;
            param = mail.content["loyalty"]; int loyalty = param != null ? (int)param : 0;

            labRemark.text = string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text("pt_name_PreyMoney"), money);
            labRemark.text += " ";
            labRemark.text += string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text("pt_name_PreyWood"), wood);
            labRemark.text += " ";
            labRemark.text += string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text("pt_name_PreyHome"), loyalty);
            labRemark.text += " ";
            labRemark.text += string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text("pt_name_PreyStall"), pPoint);
        }
        // The same buttons as prey mail: delete and attack, plus attention for a Followed sender.
        ButtonFlag flag = ButtonFlag.delete | ButtonFlag.attack;
				Relation rel = self.GetRelation (sender.id);
        switch (rel)
				{
				case Relation.fans:
                flag |= ButtonFlag.attention;
                break;
        }
        UpdateButton(flag);
    }
}
