using System;
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;

public class UIActive_Behavior : UIWindow
{

    public GameObject prefab;
    public UIGrid grid;
    public UILabel lbScore;
    public UIGrid rewardGrid;
    public GameObject rewardPrefab;
    public UILabel lbNextRank;
    private GridItemBuffer<UIDailyBehaviorElement> itemBuffer = new GridItemBuffer<UIDailyBehaviorElement>();
    private GridItemBuffer<UIBehaviorReward> rewardBuffer = new GridItemBuffer<UIBehaviorReward>();

    //<behaviortype,count>
    private Dictionary<int, int> _behaviors = new Dictionary<int, int>();
    private Dictionary<int, int> _behaviorsReward = new Dictionary<int, int>();
    private Dictionary<int, int> _behaviorStar = new Dictionary<int, int>();

    public ClientAccount _selfAccount { get { return AccountSet.Instance.current; } }

    int scoreSum = 0;
    public override void Open()
    {

        // Subscribes before RequestBehaviorLog is sent, so the reply has a handler. Close removes
        // both handlers.
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.responseBehavior)].Event += Refresh_Behavior;

        _selfAccount.attributes.changedEvent += OnAccountChanged;

        _selfAccount.RequestBehaviorLog();

        base.Open();
    }

    public override void Close()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.responseBehavior)].Event -= Refresh_Behavior;
        _selfAccount.attributes.changedEvent -= OnAccountChanged;

        base.Close();
    }


    void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue)
    {
        RefreshInfo();
    }
    /// <summary>
    /// Slots 1–6 hold three pairs of parallel comma lists: 1/2 behaviour type and count, 3/4 reward
    /// key and value, 5/6 key and star. Each value list must be at least as long as its key list,
    /// and every entry must parse as an int. A repeated key makes Dictionary.Add throw.
    /// </summary>
    public void Refresh_Behavior(Dictionary<byte, object> parameters)
    {
        _behaviors.Clear();
        _behaviorsReward.Clear();
        _behaviorStar.Clear();
        string str0 = parameters[(byte)1].ToString();
        string str = parameters[(byte)2].ToString();
        string str1 = parameters[(byte)3].ToString();
        string str2 = parameters[(byte)4].ToString();
        string str3 = parameters[(byte)5].ToString();
        string str4 = parameters[(byte)6].ToString();

        string[] strr = str0.Split(',');
        string[] strn = str.Split(',');
        string[] strr1 = str1.Split(',');
        string[] strn1 = str2.Split(',');
        string[] strn3 = str3.Split(',');
        string[] strn2 = str4.Split(',');

      

        for (int i = 0; i < strr.Count(); i++)
        {
            _behaviors.Add(Convert.ToInt32(strr[i]), Convert.ToInt32(strn[i]));
        }
        for (int i = 0; i < strr1.Count(); i++)
        {
            _behaviorsReward.Add(Convert.ToInt32(strr1[i]), Convert.ToInt32(strn1[i]));

        }
        for (int i = 0; i < strn3.Count(); i++)
        {
            _behaviorStar.Add(Convert.ToInt32(strn3[i]), Convert.ToInt32(strn2[i]));
        }
        RefreshInfo();
    }

    public override void RefreshInfo()
    {
        scoreSum = 0;
        int oldScoreSum = 0;


      
            // Rows are built only once the log has arrived. Until then scoreSum stays 0.
            if (_behaviors.Count > 0)
            {
                itemBuffer.BeginFill(grid, prefab);
                for (int i = 0; i < elnovik.excel._ExcelSet.Instance.dailyBehavior.Items.Count; i++)
                {
                    // Every dailyBehavior rule's behaviorType must be a key in both _behaviors and
                    // _behaviorStar, or the lookup throws.
                    DailyBehavior rule = elnovik.excel._ExcelSet.Instance.dailyBehavior.Items.Values.ToList()[i];
                    // Clamps the count to rule.max. With score 5, max 3 and count 4, the row adds
                    // 5 × 3 = 15.
                    int rc = _behaviors[rule.behaviorType] > rule.max ? rule.max : _behaviors[rule.behaviorType];
                    UIDailyBehaviorElement elem = itemBuffer.Pick();
                    elem.parent = this;
                    elem.Show(rule, _behaviors[rule.behaviorType], _behaviorStar[rule.behaviorType]);

                    scoreSum += rule.score * rc;
                    oldScoreSum += rule.score * rule.max;
                }
                itemBuffer.EndFill();
            }
       
        lbScore.text = scoreSum.ToString();
        rewardBuffer.BeginFill(rewardGrid, rewardPrefab);
        for (int i = 0; i < elnovik.xml._XmlSet.Instance.behaviorReward.rewards.Count; i++)
        {
            UIBehaviorReward reward = rewardBuffer.Pick();
            reward.index = i;
            // Tier i counts as reached once scoreSum is at least that tier's max.
            reward.Refresh(scoreSum >= elnovik.xml._XmlSet.Instance.behaviorReward.rewards[i].max, _behaviorsReward);
        }
        rewardBuffer.EndFill();

        // SingleOrDefault throws if the composite rank falls in more than one of the first tier's
        // packages. Ranges must not overlap.
        var ou = elnovik.xml._XmlSet.Instance.behaviorReward.rewards[0].rewardPackages.SingleOrDefault(rp => rp.min <= AccountSet.Instance.current.compositeRank && rp.max >= AccountSet.Instance.current.compositeRank);
     
        // The package's max is appended to the text key itself. With max 10 the key is
        // "ui_behavior_next_rank10".
        lbNextRank.text = UITextLib.Text("ui_behavior_next_rank" + ou.max);
    }

    public  void OpenHelpWindow(string param)
    {
        UIMessage.instance.winHelp.Show(param, true);
    }


}
