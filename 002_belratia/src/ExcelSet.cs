using cslib;
using elnovik.excel;
using UnityEngine;

/// <summary>
/// Fills the table fields inherited from _ExcelSet from text assets.
/// </summary>
public class ExcelSet : _ExcelSet
{
    public ExcelSet()
    {}
    /// <summary>
    /// The copy in the data bundle wins, and the Resources asset of the same name is the fallback.
    /// A name found in neither place throws NullReferenceException at text.text.
    /// </summary>
    public void Setup(ExcelLoader table, string name)
    {
        TextAsset temp = Singleton<BundleManager>.Instance.Load(name);
        if (temp != null)
        {
            string str = temp.text;
            table.SetData(str);
            // The "XData" prefix marks in the log that the bundle copy was used rather than the
            // built-in one.
            AppLog.DebugFormat("XData Setup Excel[{0}]", name);
        }
        else
        {
            TextAsset text = Resources.Load(name) as TextAsset;
            table.SetData(text.text);
            AppLog.DebugFormat("Setup Excel[{0}]", name);
        }
    }

    /// <summary>
    /// Tables load one at a time in this order. Each field is created just before its Setup call.
    /// An exception stops the remaining tables, leaving their fields unassigned.
    /// </summary>
    public void Setup()
    {
        building = new Excel<Building>();
        Setup(building,"Excel/BuildingInfo");
        accountExp = new Excel<AccountExp>();
        Setup(accountExp,"Excel/AccountExp");
        heroExp = new Excel<HeroExp>();
        Setup(heroExp,"Excel/HeroExp");
        product = new Excel<Product>();
        Setup(product,"Excel/ProductInfo");
        hero = new Excel<Hero>();
        Setup(hero,"Excel/HeroInfo");
        // SoldierTable, SkillGroupTable, PracticeRewardTable and HeroRelationTable go through the
        // same Setup as the Excel<T> tables.
        soldier = new SoldierTable();
        Setup(soldier,"Excel/SoldierInfo");
        calcParam = new Excel<CalcParam>();
        Setup(calcParam,"Excel/CalcParam");
        soldierImpact = new Excel<SoldierImpact>();
        Setup(soldierImpact,"Excel/SoldierImpact");
        equipTree = new Excel<EquipTree>();
        Setup(equipTree,"Excel/EquipTree");
        equipData = new Excel<EquipData>();
        Setup(equipData,"Excel/EquipInfo");
        // Fully qualified because UnityEngine also defines Material and both namespaces are
        // imported.
        material = new Excel<elnovik.excel.Material>();
        Setup(material,"Excel/MaterialInfo");
        materialGroup = new Excel<MaterialGroup>();
        Setup(materialGroup,"Excel/MaterialGroup");
        missionFaction = new Excel<MissionFaction>();
        Setup(missionFaction,"Excel/MissionFaction");
        missionGroup = new Excel<MissionGroup>();
        Setup(missionGroup,"Excel/MissionGroup");
        mission = new Excel<Mission>();
        Setup(mission,"Excel/MissionInfo");
        stage = new Excel<Stage>();
        Setup(stage,"Excel/StageInfo");
        province = new Excel<Province>();
        Setup(province,"Excel/Province");
        county = new Excel<County>();
        Setup(county,"Excel/County");
        city = new Excel<City>();
        Setup(city,"Excel/City");
        heroStar = new Excel<HeroStar>();
        Setup(heroStar,"Excel/HeroStar");
        heroStarEffect = new Excel<HeroStarEffect>();
        Setup(heroStarEffect,"Excel/HeroStarEffect");
        stageChat = new Excel<StageChat>();
        Setup(stageChat,"Excel/StageChat");
        vip = new Excel<VIP>();
        Setup(vip,"Excel/VIPData");
        centerData = new Excel<CenterData>();
        Setup(centerData,"Excel/CenterData");
        skill = new Excel<Skill>();
        Setup(skill,"Excel/Skill");
        skillShow = new Excel<SkillShow>();
        Setup(skillShow,"Excel/SkillShow");
        skillGroup = new SkillGroupTable();
        Setup(skillGroup,"Excel/SkillGroup");
        affair = new Excel<Affair>();
        Setup(affair,"Excel/Affair");
        practiceReward = new PracticeRewardTable();
        Setup(practiceReward,"Excel/practiceReward");
        buff = new Excel<Buff>();
        Setup(buff,"Excel/Buff");
        affairHero = new Excel<AffairHero>();
        Setup(affairHero,"Excel/AffairHero");
        science = new Excel<Science>();
        Setup(science,"Excel/Science");
        dailyReward = new Excel<DailyReward>();
        Setup(dailyReward,"Excel/DailyReward");
        commodity = new Excel<Commodity>();
        Setup(commodity,"Excel/Commodity");
        dailyMission = new Excel<DailyMission>();
        Setup(dailyMission,"Excel/DailyMission");
        dailyBehavior = new Excel<DailyBehavior>();
        Setup(dailyBehavior,"Excel/DailyBehavior");
        fightingInfo = new Excel<FightingInfo>();
        Setup(fightingInfo, "Excel/FightingInfo");
        heroRelation = new HeroRelationTable();
        Setup(heroRelation, "Excel/HeroRelation");
        tutorKey = new Excel<TutorKey>();
        Setup(tutorKey, "Excel/TutorKey");
        buildCirclePosition = new Excel<BuildCirclePosition>();
        Setup(buildCirclePosition, "Excel/BuildCirclePosition");
        pvpCount = new Excel<PVPCount>();
        Setup(pvpCount, "Excel/PVPCount");
        pvpWinScore = new Excel<PVPWinScore>();
        Setup(pvpWinScore, "Excel/PVPWinScore");
        slotMachine = new Excel<SlotMachine>();
        Setup(slotMachine, "Excel/SlotMachine");
        slotMachineCount = new Excel<SlotMachineCount>();
        Setup(slotMachineCount, "Excel/SlotMachineCount");
        // Here name is the table field, since this overload has no parameter of that name.
        name = new Excel<Name>();
        Setup(name, "Excel/Name");
        male = new Excel<Male>();
        Setup(male, "Excel/Male");
        female = new Excel<Female>();
        Setup(female, "Excel/Female");
        levelReward = new Excel<LevelReward>();
        Setup(levelReward, "Excel/LevelReward");
        payReward = new Excel<PayReward>();
        Setup(payReward, "Excel/PayReward");

        sweepRanText = new Excel<SweepRanText>();
        Setup(sweepRanText, "Excel/SweepRanText");
    }
}
