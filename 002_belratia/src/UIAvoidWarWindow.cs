/*
 * Shows the player's truce status and lets them spend a truce token. Opening subscribes to the
 * account's material and competition events, which a closed window unsubscribes from, and fills
 * two token slots. Each event, plus a one-second coroutine, re-runs RefreshInfo. It picks one of
 * three states (truce running, cooldown, available) from the competition's two end times and
 * enables the buttons only in the last. A button click makes sure one token is owned, buying it if
 * short, then sends the avoid-war request.
 */
using UnityEngine;
using System.Collections;

public class UIAvoidWarWindow : UIWindow
{
    public UILabel labInfo;
    public UILabel labTimer;
    public UISlider pbTimer;
    public UITips_ItemInfo itemNum1;
    public UITips_ItemInfo itemNum2;

    public UIButton[] btAvoidWar;

    int _avoidTime;
    int _avoidCD;

    ClientAccount self { get { return AccountSet.Instance.self; } }

    protected override void OnOpen()
    {
        self.materialEvent += MaterialEventHandler;
        self.competitionEvent += OnCompetitionEvent;

        RefreshItem();
    }

    protected override void OnClose()
    {
        self.materialEvent -= MaterialEventHandler;
        self.competitionEvent -= OnCompetitionEvent;
    }

	void OnCompetitionEvent (ClientAccount account, elnovik.Competition oldValue)
	{
		SceneBase.currentFocus.RefreshInfo();
        RefreshInfo();
	}

    public void MaterialEventHandler(ClientAccount account, string materialID, int oldNum, int newNum)
    {
        RefreshInfo();
    }

    public void OnClick_UseAvoidWar(GameObject sender)
    {
        // paramString carries the token item ID; swapping "Item" for "RMB" gives the purchase ID,
        // so "Item_NoWarToken_Lv02" becomes "RMB_NoWarToken_Lv02".
        UIButtonMessageParam btParam = sender.GetComponent<UIButtonMessageParam>();
        if (btParam != null && btParam.paramString != null)
        {
            UIMessage.instance.BuyItemIfNotEnough(
                btParam.paramString, 1,
                btParam.paramString.Replace("Item", "RMB"), () =>
                {
                    var msgData = new System.Collections.Generic.Dictionary<byte, object>();

                    // Key 0 selects the avoid-war sub-operation and key 1 names the token to
                    // spend.
                    msgData[0] = elnovik.OperationCode.C2SRandomWar.AvoidWar;
                    msgData[1] = btParam.paramString;

                    Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.randomWar, msgData);
                }
            );
        }
    }

    void RefreshItem()
    {
        itemNum1.Refresh("Item_NoWarToken_Lv02");
        itemNum2.Refresh("Item_NoWarToken_Lv03");
    }

    public override void RefreshInfo()
    {
        // Both values are whole seconds remaining and go zero or negative once their moment has
        // passed, so the checks below fall through in order.
        _avoidTime = (int)(self.competition.avoidWarEndTime - System.DateTime.Now).TotalSeconds;
        _avoidCD = (int)(self.competition.avoidWarCDTime - System.DateTime.Now).TotalSeconds;
        if (_avoidTime > 0)
        {
            labInfo.text = UITextLib.Text("NoWarToken_Process");
            labTimer.text = UIMessage.TimeDisplay(_avoidTime);
            pbTimer.sliderValue = (float)(_avoidTime / self.competition.avoidWarEndTime.TimeOfDay.TotalSeconds);

            SetButton(false);
        }
        else if (_avoidCD > 0)
        {
            labInfo.text = UITextLib.Text("NoWarToken_End");
            labTimer.text = UIMessage.TimeDisplay(_avoidCD);
            // The cooling down starts where the truce ends.
            pbTimer.sliderValue = (float)(_avoidCD / (self.competition.avoidWarCDTime - self.competition.avoidWarEndTime).TotalSeconds);

            SetButton(false);
        }
        else
        {
            labInfo.text = UITextLib.Text("NoWarToken_Start");
            labTimer.text = "00:00:00";
            pbTimer.sliderValue = 0f;

            SetButton(true);
        }

		// Re-arms the one-second tick, so the countdown keeps updating while the window runs.
		StartCoroutine(UpdateTimer());
    }

	IEnumerator UpdateTimer()
	{
		yield return new WaitForSeconds(1f);

		RefreshInfo();
	}

    void SetButton(bool IsEnable)
    {
        foreach (var bt in btAvoidWar)
        {
            bt.isEnabled = IsEnable;
        }
    }
}
