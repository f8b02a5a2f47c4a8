using UnityEngine;
using elnovik.excel;

public class UIChargeResult : UIWindow 
{
    public GameObject posFx;

    public UILabel labInfo;    

    GameObject      _fx = null;

    belratia.client.ChargeHelper.Item _chargeItem;
    bool            _firstPaid;

    /// <summary>
    /// RefreshInfo reads these fields, so they are set before opening.
    /// </summary>
    public void ShowChargeInfo(string chargeID, bool firstPaid)
    {
        _chargeItem = belratia.client.ChargeHelper.Instance.FindItem(chargeID);
        _firstPaid = firstPaid;
        Open();
    }
    public override void RefreshInfo()
    {
        base.RefreshInfo();

        // Total is the base pack, plus the first-pay pack only on a first payment, plus any extra
        // pack. Example: 60 + 60 + 6 = 126. Arguments are passed as total, extra, first.
        int amountTotal = 0;
        int amountFirst = 0;
        int amountPlus = 0;

        //base pack
        MaterialGroup bp = _ExcelSet.Instance.materialGroup.Items[_chargeItem.pack];
        amountTotal += bp.deposit;

        //First pack
        if (_firstPaid && _chargeItem.packFirst != null)
        {
            MaterialGroup fp = _ExcelSet.Instance.materialGroup.Items[_chargeItem.packFirst];
            amountFirst = fp.deposit;

            amountTotal += amountFirst;
        }

        //Extra pack
        if (_chargeItem.packPlus != null)
        {
            MaterialGroup ep = _ExcelSet.Instance.materialGroup.Items[_chargeItem.packPlus];
            amountPlus = ep.deposit;
            amountTotal += amountPlus;
        }

        labInfo.text = string.Format(UITextLib.Text("ui_ChargeResult_Info02"),
                amountTotal, amountPlus, amountFirst);
    }

    protected override void OnOpen()
    {
        //播放声音
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxLevelUp"));
        // The effect is created once and replayed on later opens.
        if (null == _fx)
        {
            _fx = FxLibrary.AddFx(posFx, "fxGetReward");
        }
        else
        {
            _fx.GetComponent<ParticleSystem>().Play();
        }
    }

    void OnClick()
    {
        // Closes after a 0.5 second delay.
        UIMessage.instance.StartDelayCall(0.5f, () => { Close(); });
    }

    void OpenMailWindow()
    {
        Close();
        UIManager.instance.winMail.Open();
    }
}
