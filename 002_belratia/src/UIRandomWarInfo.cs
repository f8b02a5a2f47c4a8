using cslib;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// Panel for one account in random war: the player's own summary or the encountered opponent.
/// Opponent heroes are also placed in the scene at the positions Scene_WarSelect provides.
/// </summary>
public class UIRandomWarInfo : UIWindow
{
    public ClientAccount account;

    public UILabel labName;
    public UISprite icoLord;
    public UISprite icoSign;

    public UILabel labLv;
    public UILabel labFood01;
    public UILabel labFood02;
    public UILabel labToken;
    public UISlider sldToken;

    public UILabel labPrestige;
    public UILabel labFighting;

    public UILabel labPvpRank;
    public UILabel labPvpScore;
    public UILabel labPvpWin;
    public UILabel labPvpLose;

    public GameObject attackButton;

    public UIGrid heroGrid;
    public GameObject troopHeroPrefab;

    public UIWindow winBase;
    public UIWindow winAvoidWar;
    public UIWindow winSelfCommand;
    public UIWindow winOpponentCommand;
    public UILabel labAvoidState;

    public ClientHero[] heroes_Opponent = new ClientHero[6];

    private ClientAccount _self
    {
        get { return AccountSet.Instance.self; }
        set { }
    }

    private bool _isSelf;
    private Scene_WarSelect sceneRoot = null;

    //buffer
    public GridItemBuffer<UIRandomWar_HeroInfo> itemBuffer = new GridItemBuffer<UIRandomWar_HeroInfo>();

    protected override void OnOpen()
    {
        sceneRoot = SceneBase.instance as Scene_WarSelect;
        // Updates the token display on sync. Unsubscribed in OnClose, so each open needs a
        // matching close.
        _self.attributes.changedEvent += OnAccountChanged;
    }

    public override void RefreshInfo()
    {
        // Opening without setting account shows the player's own data.
        if (account == null)
        {
            account = _self;
        }

        // Child windows are reset on every refresh. The command window chosen below depends on
        // whether the account is the player's own.
        this.CloseAllChildWindow();
        this.OpenChildWindow(winBase);

        _isSelf = (account == _self);
        labName.text = account.nickname;
        icoLord.spriteName = account.LordIconName();
        icoSign.spriteName = _isSelf ? "IcoPKFiled" : "IcoPKSword";

        labLv.text = "Lv." + account.level;

        CalcParam paramLimitFood = _ExcelSet.Instance.calcParam.Items["LimitFoodCalc"];
        // Food, token and prestige always come from the player's own account, even when an
        // opponent is shown. The limit is level * p[0] + p[1], truncated. Example: level 10, p =
        // {50, 200} gives 700.
        int foodLimit = (int)(_self.level * paramLimitFood[0] + paramLimitFood[1]);

        // NGUI colour markup turns the text red when the limit exceeds current food.
        if (foodLimit <= _self.food)
        {
            labFood01.text = string.Format("{0}/{1}", foodLimit, _self.food);
        }
        else
        {
            labFood01.text = string.Format("[ff0000]{0}/{1}", foodLimit, _self.food);
        }

        labFood02.text = labFood01.text;

        // VIP rows are keyed by the VIP level as a string.
        VIP vip = _ExcelSet.Instance.vip.Items[_self.vip.ToString()];
        labToken.text = string.Format("{0}/{1}", _self.againstToken, vip.token);

        // Float division, so a zero vip token gives Infinity or NaN rather than an exception.
        sldToken.sliderValue = 1.0f * _self.againstToken / vip.token;

        labPrestige.text = _self.prestigeExp.ToString();
        labPvpRank.text = "-";
        labFighting.text = account.fighting.ToString();
        labPvpScore.text = account.competition.score.ToString();
        labPvpWin.text = string.Format("win:{0}", account.competition.win);
        labPvpLose.text = string.Format("lose:{0}", account.competition.lose);

        // Attacking is offered only when the encountered garrison has at least one hero.
        NGUITools.SetActive(attackButton, account.encounterGarrison.heroNum > 0);


        // Seconds left by the local clock; negative once the time has passed. An active avoid-war
        // period takes priority over its cooldown.
        int avoidWarLastSecond = (int)((account.competition.avoidWarEndTime - System.DateTime.Now).TotalSeconds);
        int avoidWarCDSecond = (int)((account.competition.avoidWarCDTime - System.DateTime.Now).TotalSeconds);

        if (avoidWarLastSecond > 0)
        {
            labAvoidState.text = UITextLib.Text("NoWar_Starting");
        }
        else if (avoidWarCDSecond > 0)
        {
            labAvoidState.text = UITextLib.Text("NoWar_Cding");
        }
        else
        {
            labAvoidState.text = UITextLib.Text("NoWar_Nostart");
        }

        if (_isSelf == false)
        {
            this.OpenChildWindow(winOpponentCommand);

            // Both coroutines advance one slot per frame end. Cleanup is started first.
            StartCoroutine(CleanupHeroes());
            StartCoroutine(CreateOpponentHeroes());
        }
        else
        {
            this.OpenChildWindow(winSelfCommand);
        }
    }

    protected override void OnClose()
    {
        // Clearing account makes the next open fall back to the player's own account unless one is
        // set first.
        StartCoroutine(CleanupHeroes());
        account = null;
        _self.attributes.changedEvent -= OnAccountChanged;
    }

    /// <summary>
    /// Fills up to six slots, one per frame end. Slot 0 is the leader group. The slot equal to
    /// masterPos shows the hero of groups[0], so groups[masterPos] itself is not shown there.
    /// </summary>
    private IEnumerator CreateOpponentHeroes()
    {
        itemBuffer.BeginFill(heroGrid, troopHeroPrefab);

        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForEndOfFrame();

            ClientHero hero = null;
            ClientGarrison opponent = account.encounterGarrison;

            int masterPos = opponent.masterPos;

            if (i == 0)
            {
                hero = opponent.leaderGroup.hero as ClientHero;
            }
            else
            {
                if (i == masterPos)
                {
                    hero = opponent.groups[0].hero as ClientHero;
                }
                else
                {
                    hero = opponent.groups[i].hero as ClientHero;
                }
            }

            // Empty slots pick no grid item, so the grid holds only the heroes present.
            if (hero == null) continue;

            heroes_Opponent[i] = hero;

            heroes_Opponent[i].CreateInstance(Vector3.zero);

            // Parent to the scene's matching opponent anchor, then reset the local transform so
            // the hero sits exactly on it.
            heroes_Opponent[i].gameObject.transform.parent = sceneRoot.heroPos_Opponent[i].transform;

            heroes_Opponent[i].gameObject.transform.localRotation = Quaternion.identity;
            heroes_Opponent[i].gameObject.transform.localPosition = Vector3.zero;
            heroes_Opponent[i].gameObject.transform.localScale = Vector3.one;

            UIRandomWar_HeroInfo uiInfo = itemBuffer.Pick();


            uiInfo.Refresh(hero);
        }

        itemBuffer.EndFill();
    }

    /// <summary>
    /// Destroys one slot per frame end. Entries are nulled so a later run skips them.
    /// </summary>
    private IEnumerator CleanupHeroes()
    {
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForEndOfFrame();

            if (heroes_Opponent[i] != null)
            {
                heroes_Opponent[i].DestroyInstance();
                heroes_Opponent[i] = null;
            }
        }
    }

    private void OnClick_SeekWar(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        if (sceneRoot != null)
        {
            sceneRoot.SeekWar();
        }
    }

    private void OnClick_SeekNext(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        if (sceneRoot != null)
        {
            sceneRoot.SeekNext();
        }
    }

    private delegate void StartRandomWar();

    private void OnClick_Start(GameObject sender)
    {
        // Built and invoked immediately.
        StartRandomWar __start = delegate()
        { 
            UIMessage.SelectedShow(sender);

            // The garrison screen uses the player's encounter garrison and the random-war stage.
            // The start request goes out only on confirm, aimed at the current opponent's id.
            UIManager.instance.garrisonRoot.garrison = AccountSet.Instance.self.encounterGarrison;
            UIManager.instance.garrisonRoot.stageID = _XmlSet.Instance.battleParam.stage.randomWar;
            UIManager.instance.garrisonRoot.confirmAction = delegate()
            {
                Client.instance.RequestStartRandomWar(Client.instance.gsRandomWar.Opponent.id);
            };
            UIManager.instance.garrisonRoot.Open();
        };

        __start();
    }

    private void OnClick_OpenAvoidWarWindow(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        CloseAllChildWindow();
        OpenChildWindow(winAvoidWar);
    }

    private void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch (key)
        {
            // Only token changes are handled. Here the limit is read from vipRecord, while
            // RefreshInfo reads the VIP table row.
            case (byte)elnovik.Account.SyncKey.againstToken:
                sldToken.sliderValue = 1.0f * _self.againstToken / _self.vipRecord.token;
                labToken.text = string.Format("{0}/{1}", _self.againstToken, _self.vipRecord.token);
                break;
        }
    }
}
