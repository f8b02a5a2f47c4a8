using elnovik.xml;

/// <summary>
/// Fills the config fields inherited from _XmlSet from text assets, as ExcelSet does the tables.
/// </summary>
public class XmlSet : _XmlSet
{
    public XmlSet()
    {}

    /// <summary>
    /// The copy in the data bundle wins; BundleManager falls back to the Resources asset of the same name.
    /// </summary>
    public void Setup(_Config config, string name)
    {
        config.loadData(Singleton<BundleManager>.Instance.Load(name).text);
        AppLog.DebugFormat("Setup Xml[{0}]", name);
    }

    /// <summary>
    /// Loads the configs the client reads, one at a time, each from "Xml/" and its class name. An
    /// exception stops the remaining configs, leaving their fields unassigned.
    /// </summary>
    public void Setup()
    {
        accountParam = new AccountParam();
        Setup(accountParam, "Xml/AccountParam");
        landInitData = new LandInitData();
        Setup(landInitData, "Xml/LandInitData");
        battleParam = new BattleParam();
        Setup(battleParam, "Xml/BattleParam");
        manorParam = new ManorParam();
        Setup(manorParam, "Xml/ManorParam");
        formationSet = new FormationSet();
        Setup(formationSet, "Xml/FormationSet");
        equipParam = new EquipParam();
        Setup(equipParam, "Xml/EquipParam");
        heroParam = new HeroParam();
        Setup(heroParam, "Xml/HeroParam");
        summonHero = new SummonHero();
        Setup(summonHero, "Xml/SummonHero");
        gameConfig = new GameConfig();
        Setup(gameConfig, "Xml/GameConfig");
        rankConfig = new RankConfig();
        Setup(rankConfig, "Xml/RankConfig");
        skillParam = new SkillParam();
        Setup(skillParam, "Xml/SkillParam");
        science = new Science();
        Setup(science, "Xml/Science");
        rmbReward = new RmbReward();
        Setup(rmbReward, "Xml/RmbReward");
        boxConfig = new BoxConfig();
        Setup(boxConfig, "Xml/BoxConfig");
        behaviorReward = new BehaviorReward();
        Setup(behaviorReward, "Xml/BehaviorReward");
        heroInit = new HeroInit();
        Setup(heroInit, "Xml/HeroInit");
        activityConfig = new ActivityConfig();
        Setup(activityConfig, "Xml/ActivityConfig");
        tutorial = new Tutorial();
        Setup(tutorial, "Xml/Tutorial");
    }
}
