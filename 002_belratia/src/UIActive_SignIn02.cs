using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using cslib;
using cslib.LitJson;
using LitJson;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;

public class UIActive_SignIn02 : UIWindow {
    public UILabel days;
    public GameObject prefab;
    public UIGrid grid;
    public UILabel lbTitle;
    public UIDraggablePanel panel;
    public int userSigns;

    private List<DailySignIn> dsis = new List<DailySignIn>();
    private GridItemBuffer<UIDailyRewardElement> itemBuffer = new GridItemBuffer<UIDailyRewardElement>();
    private ClientAccount _selfAccount { get { return AccountSet.Instance.current; } }
    /// <summary>
    /// Number of upcoming days added after the signed days so their rewards can be previewed.
    /// </summary>
    private int more = 7;

    private void Start() {
        Client.instance.logoutEvent += OnLogoutEvent;
    }

    private void OnDestroy() {
        Client.instance.logoutEvent -= OnLogoutEvent;
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open() {
        Client.instance.response[OperationCode.S2C.account].Event += Refresh_SignDays;
        ParseSign();
        base.Open();

        Dictionary<byte, object> parameter = new Dictionary<byte, object>();

        Client.instance.SendRequest((byte)OperationCode.C2S.dailysignin, parameter);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close() {
        Client.instance.response[OperationCode.S2C.account].Event -= Refresh_SignDays;
        base.Close();
    }

    /// <summary>
    /// signDays is a JSON list with one entry per signed day. Seven placeholder entries with reward
    /// 0 are then added. Each entry is matched to the dailyReward row whose signDays equals its
    /// position + 1. SingleOrDefault throws if two rows share a day. When no row matches, the
    /// default pair gives a null dailyReward.
    /// </summary>
    private void ParseSign() {
        dsis.Clear();
        dsis = JsonMapper.ToObject<List<DailySignIn>>(_selfAccount.signDays);
        userSigns = dsis.Count;

        for (int i = 0; i < more; i++) {
            DailySignIn dsi = new DailySignIn();
            dsi.reward = 0;
            dsis.Add(dsi);
        }

        for (int i = 0; i < dsis.Count; i++) {
            dsis[i].dailyReward = (from d in _ExcelSet.Instance.dailyReward.Items
                                   where d.Value.signDays == (i + 1)
                                   select d).SingleOrDefault().Value;
        }
    }

    public void Refresh_SignDays(Dictionary<byte, object> parameters) {
        RefreshInfo();
    }

    public override void RefreshInfo() {
        ParseSign();
        itemBuffer.BeginFill(grid, prefab);

        for (int i = 0; i < dsis.Count; i++) {
            // Lists unclaimed entries, which include the placeholders, and also the entry for the
            // latest signed day even when it is claimed. dsis.Count - more equals the number of
            // signed days.
            if (dsis[i].reward == 0 || dsis[i].dailyReward.signDays == (dsis.Count - more)) {
                UIDailyRewardElement element = itemBuffer.Pick();
                element.parent = this;
                element.Show(dsis[i]);
            }
        }

        itemBuffer.EndFill();

        // With 10 signed days, dsis holds 17 entries, so idays is 10.
        int idays = dsis.Count - more;

        days.text = string.Format("{0}", idays);

        // Title bands: up to 15 days, up to 30 days, and more than 30.
        if (idays <= 15) {
            lbTitle.text = UITextLib.Text("ui_ActivePrompt_title_1");
        }
        else if (idays <= 30) {
            lbTitle.text = UITextLib.Text("ui_ActivePrompt_title_2");
        }
        else {
            lbTitle.text = UITextLib.Text("ui_ActivePrompt_title");
        }
    }

    public void DailyReward(DailySignIn dsi) {
        // Only unclaimed entries send a claim request.
        if (dsi.reward == 0) {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = dsi.id;
            Client.instance.SendRequest((byte)OperationCode.C2S.rewarddaily, parameters);
        }
    }

    /// <summary>
    /// On logout the scroll position is reset and the pooled rows are cleared.
    /// </summary>
    public void OnLogoutEvent() {
        panel.SetDragAmount(0, 0, false);
        itemBuffer.Clear();
    }
}
