/*
 * Holds one shared set of parsed configuration objects, reachable through the static Instance
 * property. The constructor registers each new object as Instance, so the set constructed last is
 * the one Instance returns. The configuration properties can only be assigned by this class or its
 * subclasses.
 */
namespace elnovik.xml
{
	public class _XmlSet
	{
		static _XmlSet ms_xmlSet;

		/// <summary>
		/// Returns null until some _XmlSet has been constructed.
		/// </summary>
		public static _XmlSet Instance{
			get{ 
				return ms_xmlSet;
			}
			protected set {
				ms_xmlSet = value;
			}
		}

		public AccountParam accountParam { get; protected set; }

        public LandInitData landInitData { get; protected set; }
        public HeroMenu heroMenu { get; protected set; }
        public BattleParam battleParam { get; protected set; }
        public ManorParam manorParam { get; protected set; }
		public FormationSet formationSet{ get; protected set; }
		public EquipParam equipParam{ get; protected set; }
		public HeroParam heroParam{ get; protected set; }
		public Tutorial tutorial{ get; protected set; }
		public SummonHero summonHero{ get; protected set; }
		public GameConfig gameConfig{ get; protected set; }
		public RankConfig rankConfig{ get; protected set; }
		public RobotConfig robotConfig{ get; protected set; }
		public SkillParam skillParam{ get; protected set; }
		public Science science{ get; protected set; }
		public RmbReward rmbReward{ get; protected set; }

		public BoxConfig boxConfig { get; protected set; }
		public NoticeConfig noticeConfig { get; protected set; }

		public DBConfig dbConfig { get; protected set; }

		public BehaviorReward behaviorReward { get; protected set; }

		public HeroInit heroInit { get; protected set; }

		public ActivityConfig activityConfig { get; protected set; }
		public RobConfig robConfig { get; protected set; }

		/// <summary>
		/// Because the base constructor runs first, Instance already points at the new object while
		/// a subclass constructor body runs.
		/// </summary>
		public _XmlSet()
		{
			Instance = this;
		}
	}
}
