using System.Collections.Generic;

using belratia.client;
using elnovik;
using elnovik.excel;
using UnityEngine;

public class UIActive_TreasureHunt : UIWindow {
    public UISprite spHero;
    public UILabel lbCount;
    public UILabel lbChat;

    public UIWindow win_NoStart;
    public UIWindow win_Start;
    public UIWindow win_End;

    public UIButton btComplete;
    public UIButton btStart;

    public UITips_ItemInfo itemReward;
    public List<UITips_ItemInfo> requiredItems;

    private bool _start;
    private bool _end;

    private bool _complete;

    private ClientAccount _account { get { return AccountSet.Instance.current; } }

    /// <summary>
    /// Asks the server for the mission state. Later account messages redraw the window.
    /// </summary>
    public override void Open() {
        Client.instance.response[OperationCode.S2C.account].Event += Refresh_Account;

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[0] = OperationCode.C2SDailyMission.query;

        Client.instance.SendRequest((byte)OperationCode.C2S.DailyMission, parameters);

        base.Open();
    }

    public override void Close() {
        Client.instance.response[OperationCode.S2C.account].Event -= Refresh_Account;
        base.Close();
    }

    public void Refresh_Account(Dictionary<byte, object> parameters) {
        RefreshInfo();
    }

    public override void RefreshInfo() {
        ChangeState();
        // dailyMissionID is the current mission, so the number finished is id - 1 until it
        // completes. With id 3 in progress this shows 2, and once complete it shows 3.
        lbCount.text = _account.dailyMissionState == (byte)elnovik.DailyMission.MissionState.Reward ? _account.dailyMissionID.ToString() : (_account.dailyMissionID - 1).ToString();

        elnovik.excel.DailyMission datum = _ExcelSet.Instance.dailyMission.Items[_account.dailyMissionID.ToString()];

        elnovik.excel.Hero hero = _ExcelSet.Instance.hero.Items[datum.hero];

        ClientHero.GetHeroTexture(hero.id, spHero);

        CloseAllChildWindow();

        if (_end) {
            OpenChildWindow(win_End);

            lbChat.text = UITextLib.Text("ui_ActiveHunt_End");
        }
        else if (_start) {
            MaterialGroup datum01 = _ExcelSet.Instance.materialGroup.Items[datum.rewardMission];

            // Starts true and turns false as soon as any required item is short.
            _complete = true;

            itemReward.Refresh(datum01.items[0].material);

            lbChat.text = UITextLib.Text("ui_ActiveHunt_Start");

            // Uses only the first entry of each required group. datum.requiredItems needs at least
            // as many entries as requiredItems.
            for (var i = 0; i < requiredItems.Count; i++) {
                MaterialGroup required_datum = _ExcelSet.Instance.materialGroup.Items[datum.requiredItems[i]];

                requiredItems[i].Refresh(required_datum.items[0].material, required_datum.items[0].num);

                // Green means enough is held. It is recolored red below when the player holds too
                // few.
                requiredItems[i].lbNum.color = Color.green;

                var material = _account.GetMaterial(required_datum.items[0].material);

                if (material.num < required_datum.items[0].num) {
                    _complete = false;

                    requiredItems[i].lbNum.color = Color.red;
                }
            }

            btComplete.gameObject.SetActive(_complete);

            OpenChildWindow(win_Start);
        }
        else {
            OpenChildWindow(win_NoStart);

            lbChat.text = UITextLib.Text("ui_ActiveHunt_NoStart");

            btStart.isEnabled = true;
        }
    }

    private void OnClick_StartHunt() {
        // Starting only changes local state and redraws; no request is sent here. The button is
        // re-enabled when the not-started view is shown again.
        btStart.isEnabled = false;

        _account.dailyMissionState = (int)elnovik.DailyMission.MissionState.Begining;

        RefreshInfo();
    }

    private void OnClick_CompleteHunt() {
        // _complete reflects the last redraw.
        if (_complete) {
            _account.RequestDailyMissionComplete();
        }
        else {
            UIMessage.instance.SendMes("物品不足");
        }
    }

    private void ChangeState() {
        // Begining and End both show the in-progress view, and Reward sets both flags.
        // Any other value leaves the previous flags unchanged.
        switch ((elnovik.DailyMission.MissionState)_account.dailyMissionState) {
            case elnovik.DailyMission.MissionState.UnBegin:
                _start = false;
                _end = false;

                break;

            case elnovik.DailyMission.MissionState.Begining:
            case elnovik.DailyMission.MissionState.End:
                _start = true;
                _end = false;

                break;

            case elnovik.DailyMission.MissionState.Reward:
                _start = true;
                _end = true;

                break;

            default:
                break;
        }
    }
}
