/*
 * Gathers every loaded settings table into one object, with one property per table. The last
 * instance built can be reached through the static Instance. Most tables are the generic
 * cslib.Excel<T> over a row type such as the Building class. Four of them (soldier, skillGroup,
 * practiceReward, heroRelation) use their own table types. The table setters are protected, and
 * the constructor shown assigns none of them. So every table stays null until this class or a
 * subclass sets it, and the same holds when reached through Instance.
 */
#pragma warning disable 0219
#pragma warning disable 0162
#pragma warning disable 0168
using cslib;
using elnovik;

namespace elnovik.excel
{
    public class _ExcelSet
    {
        /// <summary>
        /// The private setter means only the constructor assigns this. It is null until the first
        /// _ExcelSet is built. Building a second one replaces the reference, so code that reads
        /// Instance afterwards sees the newer object.
        /// </summary>
        public static _ExcelSet Instance
        {
            get;
            private set;
        }
	
	    /// <summary>
	    /// Each row here is a Building, filled by its FillData from 22 cells. A row with a
	    /// different cell count makes FillData return false.
	    /// </summary>
	    public cslib.Excel<Building>                   building{get; protected set;}
	    public cslib.Excel<AccountExp>				    accountExp{get; protected set;}
	    public cslib.Excel<HeroExp>					heroExp {get; protected set;}
	    public cslib.Excel<Product>					product {get; protected set;}
	    public cslib.Excel<Hero>						hero {get; protected set;}
	    public cslib.Excel<HeroChat>					heroChat {get; protected set;}

	    public cslib.Excel<Solarterm>					solarterm {get; protected set;}
	    /// <summary>
	    /// This is a SoldierTable rather than cslib.Excel&lt;T&gt;, so lookups on it go through
	    /// that type's own members.
	    /// </summary>
	    public SoldierTable							soldier {get; protected set;}
	    public cslib.Excel<CalcParam>					calcParam {get; protected set;}
	    public cslib.Excel<SoldierImpact>					soldierImpact {get; protected set;}
	    public cslib.Excel<EquipTree>					equipTree {get; protected set;}
	    public cslib.Excel<EquipData>					equipData {get; protected set;}
	    public cslib.Excel<Material>					material {get; protected set;}
	    public cslib.Excel<MaterialGroup>					materialGroup {get; protected set;}
	    public cslib.Excel<MissionFaction>					missionFaction {get; protected set;}
	    public cslib.Excel<MissionGroup>					missionGroup {get; protected set;}
	    public cslib.Excel<Mission>					mission {get; protected set;}
	    public cslib.Excel<Stage>					stage {get; protected set;}
	    public cslib.Excel<Province>					province {get; protected set;}
	    public cslib.Excel<County>					county {get; protected set;}
	    public cslib.Excel<City>					city {get; protected set;}
	    public cslib.Excel<HeroStar>					heroStar {get; protected set;}
	    public cslib.Excel<HeroStarEffect>					heroStarEffect {get; protected set;}
	    public cslib.Excel<AIInfo>					aiInfo {get; protected set;}
	    public cslib.Excel<StageChat>                                       stageChat {get; protected set;}
	    public cslib.Excel<MissionChallenge>                                missionChallenge  {get; protected set;}
	    public cslib.Excel<VIP>                        			                vip {get; protected set;}
        public cslib.Excel<SoldierPreyRes>                                  soldierPreyRes{get; protected set;}
        public cslib.Excel<AttackDefense>                                   attackDefense{get; protected set;}
        public cslib.Excel<CenterData>                                      centerData{get; protected set;}
        /// <summary>
        /// skillGroup also uses a dedicated table type. The skill and skillShow tables below are
        /// plain generic tables.
        /// </summary>
        public SkillGroupTable                                              skillGroup {get; protected set;}
        public cslib.Excel<Skill>                                       skill {get; protected set;}
        public cslib.Excel<SkillShow>                                       skillShow {get; protected set;}
        public cslib.Excel<Store>                                       store {get; protected set;}
        public cslib.Excel<Affair>                                      affair {get; protected set;}
        /// <summary>
        /// practiceReward is another table with its own type, set among the generic ones.
        /// </summary>
        public PracticeRewardTable                                      practiceReward {get; protected set;}
        public cslib.Excel<AffairHero>                                      affairHero {get; protected set;}
        public cslib.Excel<Buff>                                      buff {get; protected set;}
        public cslib.Excel<Charge>                                      charge {get; protected set;}
        public cslib.Excel<Science>                                      science {get; protected set;}
		public cslib.Excel<DailyReward>                            dailyReward{ get; protected set;}
        public cslib.Excel<Commodity>                             commodity{ get; protected set;}
        public cslib.Excel<DailyMission>                            dailyMission{ get; protected set;}
        public cslib.Excel<DailyBehavior>                                    dailyBehavior{ get; protected set;}
        public cslib.Excel<FightingInfo>                                        fightingInfo {get; protected set;}
        /// <summary>
        /// heroRelation is the last table with its own type. Every property from here to the end is
        /// cslib.Excel&lt;T&gt;.
        /// </summary>
        public HeroRelationTable                                                heroRelation {get; protected set;}
        public cslib.Excel<TutorKey>                                            tutorKey {get; protected set;}
        public cslib.Excel<BuildCirclePosition>                                 buildCirclePosition {get; protected set;}
        public cslib.Excel<PVPCount>                                            pvpCount {get; protected set;}
        public cslib.Excel<PVPWinScore>                                         pvpWinScore {get; protected set;}
        public cslib.Excel<SlotMachine>                                       slotMachine {get; protected set;}
        public cslib.Excel<SlotMachineCount>                                       slotMachineCount {get; protected set;}
        /// <summary>
        /// This property is a whole table. It is not the per-row name string found on Building.
        /// </summary>
        public cslib.Excel<Name>                                       name {get; protected set;}
        public cslib.Excel<Male>                                       male {get; protected set;}
        public cslib.Excel<Female>                                       female {get; protected set;}
        public cslib.Excel<LevelReward>                              levelReward{ get; protected set;}
        public cslib.Excel<PayReward>                                 payReward{ get; protected set;}
        public cslib.Excel<SweepRanText>                           sweepRanText{ get; protected set;}
        
        public _ExcelSet()
        {
            // Instance is published as soon as construction starts, before any table is assigned.
            // Code that reads it at this point still sees null tables.
            Instance = this;
        }

    }
}
