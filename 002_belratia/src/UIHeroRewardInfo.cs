using UnityEngine;
using belratia.client;

public class UIHeroRewardInfo : MonoBehaviour 
{
    // UIBuilder
    public ClientHero.Formation formation;
    public UISprite icoHero;
    public UISprite bgColored;
    public UILabel labHeroName;
    public UILabel labLv;
    public UILabel labLvLimit;
    public UILabel labMaxExp;
    public UILabel labCurExp;
    public UISlider pgExp;
    public UIMessageWindow winMes;

    public int expPerSec = 30;

    private int expPool;
    private float expRise;
    private bool updateShow;
    private ClientHero hero;

    private GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    private ClientBattle battle
    {
        get { return battleState.battle; }
    }

    void Start()
    {
        bool isMain = Client.instance.gsBattle.stageInfo.type == elnovik.StageType.mission;
        // On mission stages only the slot at masterPos is shown. On other stages every slot with a
        // hero is shown.
        bool have1  = (int)formation == battle.selfTroop.garrison.masterPos || !isMain;

        // 在世界地图中，玩家必然赢得战斗，且单场战斗有可能4位玩家武将死亡，需要更换编队显示
        // 如果只有一场战斗的玩家，第一次展开该页面时，玩家服务器才开始下发编队，仍然是主编队，主编队位置玩家已经战死
        //      锁定这个Bug在Client.instance.gsBattle.stageInfo.type == elnovik.StageType.mission ，防止更换编队
        // 只要不是主编队那么必然将显示战死的人物，所以限制区域仅为非主编队.
        // 这种省事的改法假设主编队不随便改变.目前来看是对的!~!~!

        belratia.client.ClientTroop troop = Client.instance.gsBattle.battle.selfTroop;
        hero = troop.groups[(int)formation].hero as ClientHero;
        if ( hero == null || !have1)
        {
            NGUITools.SetActive( this.gameObject , false);
            return;
        }

        icoHero.spriteName = hero.template.prefab;
        labHeroName.text = ClientHero.GetHeroName(hero);
        bgColored.color = ClientHero.UIColor(hero.id);
        RefreshExp();
    }

    /// <summary>
    /// Sets the experience still to be added. Update adds it a little at a time.
    /// </summary>
    public void ShowExp(int exp)
    {
        expPool = exp;
        updateShow = true;

        RefreshExp();
    }

    void Update()
    {
        if (!updateShow || expPool <= 0 ) return;

        // At 30 per second and 60 fps a point is added about every second frame. Only whole points
        // move, the fraction stays in expRise, and the amount never exceeds what is left.
        expRise += Time.deltaTime * expPerSec;
        if (expRise >= 1f)
        {
            int addExp = System.Math.Min((int) (expRise), expPool);
            expRise -= addExp;
            expPool -= addExp;
            hero.AddExp(addExp);
            RefreshExp();
        }
    }

    private void RefreshExp()
    {
        // GetMaxExp must not return zero, or the bar divides by zero.
        int exp = ClientHero.GetMaxExp(hero.level);
        labLv.text = hero.level.ToString();
        labCurExp.text = hero.exp.ToString();
        labMaxExp.text = "/" + exp.ToString();
        pgExp.sliderValue = (float)hero.exp / (float)exp;

        // 经验限制相关刷新
        labLvLimit.text = string.Empty;
        labLvLimit.color = Color.red;

        int expExceed = elnovik.xml._XmlSet.Instance.accountParam.hero.expExceed;
        // Warns when the hero's level minus expExceed reaches the account level, e.g. with
        // expExceed 5 and account level 20, a level 25 hero shows the warning.
        if (hero.level - expExceed >= AccountSet.Instance.self.level)
        {
            labLvLimit.text = UITextLib.Text("ui_Prompt_HeroLvLimit");
        }

    }
}
