using cslib;
using belratia.client;
using elnovik;
using UnityEngine;


/// <summary>
/// Result screen after a random-war battle. Plunder, notice and paid-rob options appear only on a
/// win.
/// </summary>
public class UIRandomWarResult : UIWindow
{
    public UILabel labScoreSelf;
    public UILabel labScoreOpponent;

    public UILabel labNoticeTips;
    public UILabel labDepositRobCount;
    public UILabel labRobResourceCost;

    public UISprite icoDeposit;

    public GameObject btnPrey;
    public GameObject btnNotice;
    public GameObject btnPreyResource;
    public GameObject bgWin;
    public GameObject bgLose;

    private bool _preyable;
    private ClientAccount self { get { return AccountSet.Instance.self; } }

    public override void RefreshInfo()
    {
        var isWin = Client.instance.gsBattle.isSelfWin;

        btnPrey.SetActive(isWin);
        btnNotice.SetActive(isWin);
        btnPreyResource.SetActive(isWin);
        bgWin.SetActive(isWin);
        bgLose.SetActive(!isWin);

        _preyable = isWin;

        int depositNoticeCost = self.depositNoticeCost;
        // Red when the notice cost exceeds the deposit. The message is the same either way.
        if (depositNoticeCost > self.deposit)
        {
            labNoticeTips.text = "[FF0000]" + string.Format(UITextLib.Text("ui_Fighting_Info01"), self.depositNoticeCost);
        }
        else
        {
            labNoticeTips.text = string.Format(UITextLib.Text("ui_Fighting_Info01"), self.depositNoticeCost);
        }

        // Free robs left are the VIP allowance minus robs used, shown clamped at 0. Example:
        // allowance 3, used 5 gives -2, shown as 0. The deposit cost is displayed only after free
        // robs run out.
        int depositRobRestCount = self.vipRecord.robCount - self.depositRobCount;
        labDepositRobCount.text = string.Format("{0}", depositRobRestCount > 0 ? depositRobRestCount : 0);

        if (depositRobRestCount > 0)
        {
            icoDeposit.enabled = false;
            labRobResourceCost.enabled = false;
        }
        else
        {
            icoDeposit.enabled = true;
            labRobResourceCost.enabled = true;
            int depositRobCost = self.depositRobCost;
            if (depositRobCost > self.deposit)
            {
                labRobResourceCost.text = "[FF0000]" + string.Format(UITextLib.Text("ui_Fighting_Info01"), depositRobCost);
            }
            else
            {
                labRobResourceCost.text = string.Format(UITextLib.Text("ui_Fighting_Info01"), depositRobCost);
            }
        }
    }

    /// <summary>
    /// Shows the no-deposit prompt and returns false when the deposit is below cost.
    /// </summary>
    private bool CheckDeposit(int cost)
    {
        if (self.deposit < cost)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return false;
        }

        return true;
    }

    private void OnClick_Notice(GameObject sender)
    {
        int depositNoticeCost = self.depositNoticeCost;
        // An insufficient deposit stops here, before any selection feedback or request.
        if (!CheckDeposit(depositNoticeCost)) return;

        UIMessage.SelectedShow(sender);

        var data = new System.Collections.Generic.Dictionary<byte, object>();

        // Key 0 carries the player's nickname, key 1 the opponent's.
        data[(byte)0] = AccountSet.Instance.self.nickname;
        data[(byte)1] = Client.instance.gsRandomWar.Opponent.nickname;

        Client.instance.SendRequest((byte)OperationCode.C2S.notice, data);
    }

    private void OnClick_DepositRob(GameObject sender)
    {
        if (!_preyable) return;
        int depositRobCost = self.depositRobCost;
        if (!CheckDeposit(depositRobCost)) return;

        UIMessage.SelectedShow(sender);

        var data = new System.Collections.Generic.Dictionary<byte, object>();
        // The random-war sub-command travels under key 0 of the randomWar request.
        data[(byte)0] = OperationCode.C2SRandomWar.RobResource;

        Client.instance.SendRequest((byte)OperationCode.C2S.randomWar, data);

        // Cleared as soon as the request is sent.
        _preyable = false;
    }

    private void OnClick_Prey(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        var data = new System.Collections.Generic.Dictionary<byte, object>();
        data[(byte)0] = OperationCode.C2SRandomWar.Prey;

        Client.instance.SendRequest((byte)OperationCode.C2S.randomWar, data);

        _preyable = false;
    }

    private void OnClick_Leave(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        var data = new System.Collections.Generic.Dictionary<byte, object>();
        data[(byte)0] = OperationCode.C2SRandomWar.Reset;

        Client.instance.SendRequest((byte)OperationCode.C2S.randomWar, data);
    }
}
