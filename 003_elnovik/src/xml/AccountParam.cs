/*
 * Parses one XML configuration document into account-wide parameters: recovery timers, page sizes,
 * purchase caps and costs, PVP settings, level gifts, affair ranges, reset hours, chat limits and
 * invite-code rewards. loadData reads fixed element names under the root, mostly from a value
 * attribute and a few from element text, and fills the public fields and the nested holder types
 * declared below. Most elements are required: a missing one yields a null node and the read
 * throws. Gift resource children and the affair block are optional. Numbers are parsed with
 * System.Convert or int.Parse under the current culture.
 */
namespace elnovik.xml {
	/// <summary>
	/// 说明：对应AccountParam.xml针对不同职业的参数
	/// 用途：欲进行个性化基础职业个性化参数修改，请修改该类代码
	/// </summary>
	public class AccountParam : _Config {

		public string noticeServer { get; private set; }
        /// <summary>
        /// Keyed by affair quality and rebuilt on each loadData call.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, Affair> affairs;
		public int levyTimes { get; private set; }
		public int levyTimesMax { get; private set; }
		public int levyTimesCd { get; private set; }
		public int levyTimesDeposit { get; private set; }

        /// <summary>
        /// Rest is a struct held in fields, so loadData can assign restTime and restValue in place;
        /// if these became properties, those assignments would not compile.
        /// </summary>
        public Rest restAction;
        public Rest restProsperity;
		public Rest restLoyalty;
		public Rest restTaoFaLing;
		public Friend friend;
		public Mail mail;
		public string restoremg { get; private set; }
		public Liveness liveness;
		public Hero hero;
		/// <summary>
		/// These zero defaults stand until loadData overwrites them.
		/// </summary>
		public int maxDepositSweepCount=0;
		public int maxRMBActionBuyCount=0;
		public double rmbBuyActionCostDepositRate=0;
		public int maxFreeGetSanCaiFuCount=0;
		public int FreeGetSanCaiFuCD=0;
		public int FreeGetWuSeShiCD=0;
		public int FreeGetQiXingDengCD=0;
		public int maxBuyTaoFaLingCount=0;
		public int numBuyOneTaoFaLing=0;
		public int BuyLoyaltyCost=0;
		public double BuyLoyaltyAddRate=0;
		public int BuyProsperityCost=0;
		public double BuyProsperityAddRate=0;
		public int PVPBeginLevel_Iord=0;
		public int PVPBeginLevel_Hero=0;
		public int PVPBeginTime=0;
		public int PVPEndTime=0;
		public string PVPStageID="";
		public int SlotMachineBuyMaxCount=0;
		public int SlotMachineBuyOneCountCost=0;
        public System.Collections.Generic.Dictionary<int, Gift> gifts;
        public Refresher refresher;

        public InviteCodeReward invitecodeconfig;

        public int eatHeroStarMax { get; private set; }
		public ChitChat chitChat;

		public override void loadData(string data) {
			// LoadXml throws XmlException on malformed text before any field is assigned.
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(data);

			System.Xml.XmlNode root = doc.DocumentElement;
			// The XmlNode indexer returns the first child element with that name, or null, so a
			// missing rest element makes the next line throw NullReferenceException.
			System.Xml.XmlNode XN_Reest = root["rest"];

			System.Xml.XmlNode XN_An = XN_Reest.SelectSingleNode("action");
			// Each recovery entry carries time and value attributes; for example, time="300"
			// value="1" gives restTime 300 and restValue 1.
			restAction.restTime = System.Convert.ToInt32(XN_An.Attributes["time"].Value);
			restAction.restValue = System.Convert.ToInt32(XN_An.Attributes["value"].Value);

            System.Xml.XmlNode XN_Pr = XN_Reest.SelectSingleNode("prosperity");
			restProsperity.restTime = System.Convert.ToInt32(XN_Pr.Attributes["time"].Value);
			restProsperity.restValue = System.Convert.ToInt32(XN_Pr.Attributes["value"].Value);

			System.Xml.XmlNode XN_Lo = XN_Reest.SelectSingleNode("loyalty");
			restLoyalty.restTime = System.Convert.ToInt32(XN_Lo.Attributes["time"].Value);
			restLoyalty.restValue = System.Convert.ToInt32(XN_Lo.Attributes["value"].Value);

			System.Xml.XmlNode XN_TF = XN_Reest.SelectSingleNode("taofaling");
			restTaoFaLing.restTime = System.Convert.ToInt32(XN_TF.Attributes["time"].Value);
			restTaoFaLing.restValue = System.Convert.ToInt32(XN_TF.Attributes["value"].Value);

			// restoremg, EatHeroStarMax, the four levy values and noticeServer are read as element
			// text, not from a value attribute.
			restoremg = root.SelectSingleNode("restoremg").InnerText;//恢复消息


			eatHeroStarMax = System.Convert.ToInt32(root.SelectSingleNode("EatHeroStarMax").InnerText);


			System.Xml.XmlNode xn_friend = root["friend"];
			// Each holder is a new instance on every load, so references kept from an earlier load
			// keep the old values.
			friend = new Friend();
			friend.findPageCapacity = System.Convert.ToInt32(xn_friend.Attributes["findPageCapacity"].Value);
			System.Xml.XmlNode xn_mail = root["mail"];
			mail = new Mail();
			mail.PageCapacity = System.Convert.ToInt32(xn_mail.Attributes["pageCapacity"].Value);
			System.Xml.XmlNode xn_liveness = root["liveness"];
			liveness = new Liveness();
			liveness.min = System.Convert.ToInt32(xn_liveness.Attributes["min"].Value);
			liveness.max = System.Convert.ToInt32(xn_liveness.Attributes["max"].Value);
			System.Xml.XmlNode xn_hero = root["hero"];
			hero = new Hero();
			hero.expExceed = System.Convert.ToInt32(xn_hero.Attributes["expExceed"].Value);

			System.Xml.XmlNode xn_maxDepositSweepCount = root["maxDepositSweepCount"];
			maxDepositSweepCount = System.Convert.ToInt32(xn_maxDepositSweepCount.Attributes["value"].Value);
			System.Xml.XmlNode xn_maxRMBActionBuyCount = root["maxRMBActionBuyCount"];
			maxRMBActionBuyCount = System.Convert.ToInt32(xn_maxRMBActionBuyCount.Attributes["value"].Value);
			System.Xml.XmlNode xn_rmbBuyActionCostDepositRate = root["RMBBuyActionCostDepositRate"];
			rmbBuyActionCostDepositRate = System.Convert.ToDouble(xn_rmbBuyActionCostDepositRate.Attributes["value"].Value);
			System.Xml.XmlNode xn_maxFreeGetSanCaiFuCount= root["maxFreeGetSanCaiFuCount"];
			maxFreeGetSanCaiFuCount = System.Convert.ToInt32(xn_maxFreeGetSanCaiFuCount.Attributes["value"].Value);
			System.Xml.XmlNode xn_cd1= root["FreeGetSanCaiFuCD"];
			FreeGetSanCaiFuCD = System.Convert.ToInt32(xn_cd1.Attributes["value"].Value);
			System.Xml.XmlNode xn_cd2= root["FreeGetWuSeShiCD"];
			FreeGetWuSeShiCD = System.Convert.ToInt32(xn_cd2.Attributes["value"].Value);
			System.Xml.XmlNode xn_cd3= root["FreeGetQiXingDengCD"];
			FreeGetQiXingDengCD = System.Convert.ToInt32(xn_cd3.Attributes["value"].Value);

			levyTimes = System.Convert.ToInt32(root.SelectSingleNode("levyTimes").InnerText);
			levyTimesMax = System.Convert.ToInt32(root.SelectSingleNode("levyTimesMax").InnerText);
			levyTimesCd = System.Convert.ToInt32(root.SelectSingleNode("levyTimesCd").InnerText);
			levyTimesDeposit = System.Convert.ToInt32(root.SelectSingleNode("levyTimesDeposit").InnerText);
			maxBuyTaoFaLingCount = System.Convert.ToInt32(root["maxBuyTaoFaLingCount"].Attributes["value"].Value);
			numBuyOneTaoFaLing = System.Convert.ToInt32(root["numBuyOneTaoFaLing"].Attributes["value"].Value);
			BuyLoyaltyCost = System.Convert.ToInt32(root["BuyLoyaltyCost"].Attributes["value"].Value);
			BuyLoyaltyAddRate = System.Convert.ToDouble(root["BuyLoyaltyAddRate"].Attributes["value"].Value);
			BuyProsperityCost = System.Convert.ToInt32(root["BuyProsperityCost"].Attributes["value"].Value);
			BuyProsperityAddRate = System.Convert.ToDouble(root["BuyProsperityAddRate"].Attributes["value"].Value);
			// PVPBeginLevel holds both the Iord and Hero attributes, and PVPBeginEndTime holds
			// Begin and End, each pair on one element.
			PVPBeginLevel_Iord = System.Convert.ToInt32(root["PVPBeginLevel"].Attributes["Iord"].Value);
			PVPBeginLevel_Hero = System.Convert.ToInt32(root["PVPBeginLevel"].Attributes["Hero"].Value);
			PVPBeginTime = System.Convert.ToInt32(root["PVPBeginEndTime"].Attributes["Begin"].Value);
			PVPEndTime = System.Convert.ToInt32(root["PVPBeginEndTime"].Attributes["End"].Value);
			// Kept as the raw attribute string, without conversion.
			PVPStageID = root["PVPStageID"].Attributes["value"].Value;
			SlotMachineBuyMaxCount = System.Convert.ToInt32(root["SlotMachineBuyMaxCount"].Attributes["value"].Value);
			SlotMachineBuyOneCountCost = System.Convert.ToInt32(root["SlotMachineBuyOneCountCost"].Attributes["value"].Value);

			// gift
			System.Xml.XmlNode xn_gift = root["gift"];
			gifts = new System.Collections.Generic.Dictionary<int, Gift>();
			// The walk starts at the first gift child and follows NextSibling to the end of the
			// root's children, skipping any node that is not a gift element, so gift elements need
			// not be adjacent.
			while (xn_gift != null) {
				if ((xn_gift.NodeType != System.Xml.XmlNodeType.Element) || (xn_gift.Name != "gift")) {
					xn_gift = xn_gift.NextSibling;
					continue;
				}
				Gift gift = new Gift();
				// The level attribute is the key, so a later gift with the same level replaces the
				// earlier one.
				int gifts_key = System.Convert.ToInt32(xn_gift.Attributes["level"].Value);
				System.Xml.XmlNode xn = xn_gift["building"];
				gift.buildings = new System.Collections.Generic.List<Gift.Building>();
				// The same sibling walk collects buildings from this gift's first building child,
				// keeping document order in the list.
				while (xn != null) {
					if ((xn.NodeType == System.Xml.XmlNodeType.Element) && (xn.Name == "building")) {
						Gift.Building building = new Gift.Building();
						building.id = xn.Attributes["id"].Value;
						building.position = System.Convert.ToInt32(xn.Attributes["position"].Value);
						gift.buildings.Add(building);
					}
					xn = xn.NextSibling;
				}
				xn = xn_gift["material"];
				gift.materials = new System.Collections.Generic.Dictionary<string, int>();
				while (xn != null) {
					// Materials are keyed by id, so a repeated id keeps only the last num.
					if ((xn.NodeType == System.Xml.XmlNodeType.Element) && (xn.Name == "material")) gift.materials[xn.Attributes["id"].Value] = System.Convert.ToInt32(xn.Attributes["num"].Value);
					xn = xn.NextSibling;
				}

				// Resource children are optional; an absent one leaves the field at int's default
				// of 0.
				if (xn_gift["money"] != null) gift.money = System.Convert.ToInt32(xn_gift["money"].Attributes["value"].Value);
				if (xn_gift["wood"] != null) gift.wood = System.Convert.ToInt32(xn_gift["wood"].Attributes["value"].Value);
				if (xn_gift["food"] != null) gift.food = System.Convert.ToInt32(xn_gift["food"].Attributes["value"].Value);
				if (xn_gift["deposit"] != null) gift.deposit = System.Convert.ToInt32(xn_gift["deposit"].Attributes["value"].Value);
				if (xn_gift["land"] != null) gift.land = System.Convert.ToInt32(xn_gift["land"].Attributes["value"].Value);
				if (xn_gift["soldier"] != null) gift.soldier = System.Convert.ToInt32(xn_gift["soldier"].Attributes["value"].Value);
				if (xn_gift["vip"] != null) gift.vip = System.Convert.ToInt32(xn_gift["vip"].Attributes["value"].Value);
				if (xn_gift["exp"] != null) gift.exp = System.Convert.ToInt32(xn_gift["exp"].Attributes["value"].Value);
				if (xn_gift["token"] != null) gift.token = System.Convert.ToInt32(xn_gift["token"].Attributes["value"].Value);
				if (xn_gift["luck"] != null) gift.luck = System.Convert.ToInt32(xn_gift["luck"].Attributes["value"].Value);
				if (xn_gift["levy"] != null) gift.levy = System.Convert.ToInt32(xn_gift["levy"].Attributes["value"].Value);

				gifts[gifts_key] = gift;
				xn_gift = xn_gift.NextSibling;
			}

			affairs = new System.Collections.Generic.Dictionary<int, Affair>();
			// The affair block is optional; without it, affairs stays an empty dictionary.
			System.Xml.XmlNode xn_affair = root["affair"];
			if (xn_affair != null)
			{
				System.Xml.XmlNodeList xn_heros = xn_affair.SelectNodes("hero");
				foreach (System.Xml.XmlNode xn_hero2 in xn_heros)
				{
					Affair affair = new Affair();
					affair.quality = int.Parse(xn_hero2.Attributes["quality"].Value);
					affair.min = int.Parse(xn_hero2.Attributes["min"].Value);
					affair.max = int.Parse(xn_hero2.Attributes["max"].Value);
                    // Dictionary.Add throws ArgumentException if two hero entries share a quality,
                    // leaving every field assigned after this point with its earlier value.
                    affairs.Add(affair.quality, affair);
				}
			}
			
			refresher = new Refresher();
			System.Xml.XmlNode xn_refresher = root["refresher"];
			// Each of these refresher children is required and read from its value attribute.
			refresher.hourAction = System.Convert.ToInt32(xn_refresher["hourAction"].Attributes["value"].Value);
			refresher.hourPractice = System.Convert.ToInt32(xn_refresher["hourPractice"].Attributes["value"].Value);
			refresher.hourAffair = System.Convert.ToInt32(xn_refresher["hourAffair"].Attributes["value"].Value);
			refresher.hourTax = System.Convert.ToInt32(xn_refresher["hourTax"].Attributes["value"].Value);
			refresher.hourList = System.Convert.ToInt32(xn_refresher["hourList"].Attributes["value"].Value);
			refresher.hourAssist = System.Convert.ToInt32(xn_refresher["hourAssist"].Attributes["value"].Value);
			refresher.hourFastSupply = System.Convert.ToInt32(xn_refresher["hourFastSupply"].Attributes["value"].Value);
			refresher.hourTrade = System.Convert.ToInt32(xn_refresher["hourTrade"].Attributes["value"].Value);
			// The fight-count reset is a single hourMission_fightcount element whose dayofweek
			// attribute fills dayMission_fightcount and whose hour attribute fills
			// hourMission_fightcount.
			refresher.dayMission_fightcount = System.Convert.ToInt32(xn_refresher["hourMission_fightcount"].Attributes["dayofweek"].Value);
			refresher.hourMission_fightcount = System.Convert.ToInt32(xn_refresher["hourMission_fightcount"].Attributes["hour"].Value);
			refresher.hourSweepCount = System.Convert.ToInt32(xn_refresher["hourSweepCount"].Attributes["value"].Value);
			refresher.hourRMBActionBuyCount = System.Convert.ToInt32(xn_refresher["hourRMBActionBuyCount"].Attributes["value"].Value);
			refresher.hourFreeGetSanCaiFuCount = System.Convert.ToInt32(xn_refresher["hourFreeGetSanCaiFuCount"].Attributes["value"].Value);
			refresher.hourBuyTaoFaLingCount = System.Convert.ToInt32(xn_refresher["hourBuyTaoFaLingCount"].Attributes["value"].Value);
			refresher.hourPVPCount = System.Convert.ToInt32(xn_refresher["hourPVPCount"].Attributes["value"].Value);
			refresher.hourSlotMachineCount = System.Convert.ToInt32(xn_refresher["hourSlotMachineCount"].Attributes["value"].Value);
			refresher.hourBuySlotMachineCount = System.Convert.ToInt32(xn_refresher["hourBuySlotMachineCount"].Attributes["value"].Value);


            noticeServer = root.SelectSingleNode("noticeServer").InnerText;

			chitChat = new ChitChat ();
			System.Xml.XmlNode xn_chitChat = root["chitChat"];
			chitChat.limitTime = System.Convert.ToInt32(xn_chitChat["limitTime"].Attributes["value"].Value);
			chitChat.limitNum = System.Convert.ToInt32(xn_chitChat["limitNum"].Attributes["value"].Value);

			//章请码
			System.Xml.XmlNode xn_chapterInvite = root["invitecodereward"];
			invitecodeconfig = new InviteCodeReward ();
			// invitecodereward is required. Its level and usematerialgroupid attributes apply to
			// the whole reward, and each position child adds one entry.
			invitecodeconfig.level = System.Convert.ToInt32 (xn_chapterInvite.Attributes ["level"].Value);
			invitecodeconfig.usematerialgroupid = xn_chapterInvite.Attributes ["usematerialgroupid"].Value;
			System.Xml.XmlNodeList xnlistPosition = xn_chapterInvite.SelectNodes ("position");
			invitecodeconfig.dicPosition = new System.Collections.Generic.Dictionary<int, InviteCodeReward.Position> ();
			for(int i=0;i<xnlistPosition.Count;i++){
				InviteCodeReward.Position pos = new InviteCodeReward.Position ();
				pos.value = System.Convert.ToInt32(xnlistPosition [i].Attributes ["value"].Value);
				pos.requirecount = System.Convert.ToInt32(xnlistPosition [i].Attributes ["requirecount"].Value);
				pos.materialgroupid = xnlistPosition [i].Attributes ["materialgroupid"].Value;
				// Positions are keyed by their value attribute, so a duplicate value makes Add
				// throw ArgumentException.
				invitecodeconfig.dicPosition.Add (pos.value, pos);
			}
		}

		public class Friend {
            public int findPageCapacity;
        }
		public class Mail {
			/// <summary>
			/// Only code in this assembly, such as loadData, can set PageCapacity.
			/// </summary>
			public int PageCapacity { get; internal set; }
		}
		public class Liveness {
			public int min = 0;
			public int max = 7;
		}
		public class Hero {
			public int expExceed = 0;
		}

		public class InviteCodeReward{
			public int level;
			public string usematerialgroupid;
			/// <summary>
			/// Filled by loadData with one Position per position element, keyed by Position.value.
			/// </summary>
			public System.Collections.Generic.Dictionary<int, Position> dicPosition;

			public class Position{
				public int value;
				public int requirecount;
				public string materialgroupid;
			}
		}

		/// <summary>
		/// Holds one reset setting per counter; each is read from the refresher child of the same
		/// name, except dayMission_fightcount.
		/// </summary>
		public class Refresher {
			public int hourAction;
			public int hourPractice;
			public int hourAffair;
			public int hourTax;
			public int hourList;
			public int hourAssist;
			public int hourFastSupply;
			public int hourTrade;
			public int dayMission_fightcount;
			public int hourMission_fightcount;
			public int hourSweepCount;
			public int hourRMBActionBuyCount;
			public int hourFreeGetSanCaiFuCount;
			public int hourBuyTaoFaLingCount;
			public int hourPVPCount;
			public int hourSlotMachineCount;
			public int hourBuySlotMachineCount;
		}

		/// <summary>
		/// One gift per level attribute. The int fields stay 0 for resources the element omits, and
		/// buildings and materials are empty, not null, when it lists none.
		/// </summary>
		public class Gift {
			public System.Collections.Generic.List<Building> buildings;
			public System.Collections.Generic.Dictionary<string, int> materials;
			public int money;
			public int wood;
			public int food;
			public int deposit;
			public int land;
			public int soldier;
			public int vip;
			public int exp;
			public int token;
			public int luck;
			public int levy;
			public class Building {
				public string id;
				public int position;
			}
		}
		public class ChitChat {
			public int limitTime;
			public int limitNum;
		}

        /// <summary>
        /// Affair and Rest are structs, so reading one out of affairs or a Rest field gives a copy;
        /// changing the copy leaves the stored value unchanged.
        /// </summary>
        public struct Affair {
            public int quality;
            public int min;
            public int max;
        }
        public struct Rest
        {
            public int restTime;
            public int restValue;
        }
	}
}
