using UnityEngine;
using elnovik;

public class UIMailElementSystem : UIMailElement 
{
    protected override void OnShow()
    {
        string text = MailHelper.Instance.GetMailText(mail);
        labTitle.text = text == null ? string.Empty : text;
        labTime.text = timeDiffText;
        labRemark.text = string.Empty;
        UpdateButton(ButtonFlag.delete);
        // rt must be a boxed int. Any reward type other than none swaps delete for receive,
        // because UpdateButton replaces the whole set.
        object param = mail.content["rt"];
        if ((int)param != (int)Mail.RewardType.none)
        {
            UpdateButton(ButtonFlag.receive);
        }
    }
}
