using elnovik;
using elnovik.excel;

/// <summary>
/// Friend mail row for the attention, request and help types.
/// </summary>
public class UIMailElementFriend : UIMailElementSender
{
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
        string type = mail.content["type"] as string;
        switch (type)
        {
            case "attention":
                FillAttention(sender);
                break;
            case "request":
                FillRequest(sender);
                break;
            case "help":
                FillHelp(sender);
                break;
        }
    }

    void FillAttention(ClientAccount sender)
    {
		labTitle.text = string.Format(UITextLib.Text("ui_mail_friend_attention"), "[0000ff]" + sender.nickname + "[000000]");
        labRemark.text = string.Empty;
        // Attention is offered when the relation is None or Followed.
        ButtonFlag flag = ButtonFlag.delete;
		Relation rel = self.GetRelation (sender.id);
        switch (rel)
        {
            case Relation.none:
            case Relation.fans:
                flag |= ButtonFlag.attention;
                break;
        }
        UpdateButton(flag);
    }

    void FillRequest(ClientAccount sender)
    {
		labTitle.text = string.Format(UITextLib.Text("ui_mail_friend_request"), "[0000ff]" + sender.nickname + "[000000]");
        labRemark.text = string.Empty;
        // Requests offer only accept and refuse, with no delete.
        UpdateButton(ButtonFlag.accept | ButtonFlag.refuse);
    }

    void FillHelp(ClientAccount sender)
    {
		labTitle.text = string.Format(UITextLib.Text("ui_mail_friend_help"), "[0000ff]" + sender.nickname + "[000000]");
        string productID = mail.content["product_id"] as string;
        // product_num must be present as a boxed int; unlike battle mail, no default applies.
        int productNum = (int)mail.content["product_num"];
        Product pd = _ExcelSet.Instance.product.Items[productID];
        labRemark.text = string.Format(UITextLib.Text("ui_mail_product"), UITextLib.Text(pd.name), productNum);
        ButtonFlag flag = ButtonFlag.delete;
		Relation rel = self.GetRelation (sender.id);
        switch (rel)
        {
            // Followd adds visit, while None and Followed add attention. Any other relation leaves
            // only delete.
            case Relation.friend:
                flag |= ButtonFlag.visit;
                break;
            case Relation.none:
            case Relation.fans:
                flag |= ButtonFlag.attention;
                break;
        }
        UpdateButton(flag);
    }
}
