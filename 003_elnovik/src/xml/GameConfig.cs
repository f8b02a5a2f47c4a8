/*
 * Parses an XML string into typed game settings: prey and matchmaking tuning numbers, account
 * cache and save timings, and hub and node server endpoints. The constructors create the nested
 * Account and Server objects first, and loadData then writes into them in place, section by
 * section, from the root element's children. Most numbers come from a "value" attribute, while
 * Server values come from named attributes on the Hub and Node elements. BusyGuard and the four
 * Prey children are optional, and every other element and attribute read here is required.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
	/// <summary>
	/// Optional settings left absent in the XML keep their default of 0 because loadData skips
	/// them.
	/// </summary>
	public class GameConfig : _Config
	{
		/** 俘虏持续时间：秒 */
		public int PreySecond { get; private set; }
		/** 战斗对手适配度 */
		public int FightSimilarFactor { get; private set; }
		/** 新手等级，资源保护等级 */
		public int FreshManLevel { get; private set; }
		/// <summary>
		/// Set from Prey/ResourceProtectLevel, truncated to an integer like the other Prey values.
		/// </summary>
		public int ResourceProtectLevel { get; private set; }
		/** 空闲租借守卫 */
		public int BusyGuard { get; private set; }
		/// <summary>
		/// Timing and save-threshold settings, filled from the Account element.
		/// </summary>
		public class Account
		{
			/** 缓存超时时间 */
			public int CacheSecond { get; internal set; }
			/** 等待网络调查，等待查询结果的超时时间 */
			public int NetWaitSecond { get; internal set; }
			public int QueryWaitSecond { get; internal set; }
			/** 统计时间 */
			public int StatisticSecond { get; internal set; }

			/** 自动保存，冷却时限、跳过时限 */
			public class AutoSave
			{
				public int IntervalSecond { get; internal set; }
				public int IgnoreSecond { get; internal set; }
			}
			public AutoSave autoSave { get; private set; }
			/** 立即保存，将资源数额折合成品质，立即保存 */
			public class ImmediateSave
			{
				public int HeroQuality { get; internal set; }
				public int MaterialQuality { get; internal set; }
			}
			public ImmediateSave immediateSave { get; private set; }

			/// <summary>
			/// The nested objects are created here so loadData can assign their properties without
			/// null checks.
			/// </summary>
			public Account()
			{
				autoSave = new AutoSave();
				immediateSave = new ImmediateSave();
			}
		}
		public Account account { get; private set; }
		public class Server
		{
			/** 撮合服 */
			public class Hub
			{
				public string ip{ get; internal set; }
				public int port { get; internal set; }
				public int retrySecond { get; internal set; }
			}
			public Hub hub{ get; private set; }
			/** 连接服 */
			public class Node
			{
				public string zone { get; internal set; }
				public string publicIP{ get; internal set; }
				public int tcpPort{ get; internal set; }
				public int udpPort { get; internal set; }
				public int webSocketPort{ get; internal set; }
			}
			public Node node{ get; private set; }

			public Server()
			{
				hub = new Hub();
				node = new Node();
			}
		}
		public Server server { get; private set; }

		/// <summary>
		/// Account and Server must exist before loadData runs, because it only sets their
		/// properties.
		/// </summary>
		public GameConfig()
		{
			account = new Account();
			server = new Server();
		}

		public override void loadData(string data)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(data);

			XmlNode root = doc.DocumentElement;

			// Optional. Convert.ToInt32 rejects decimal text such as "1.5" with a FormatException,
			// unlike the Prey values below.
			XmlElement tag_BusyGuard = root["BusyGuard"];
			if (tag_BusyGuard != null)
				BusyGuard = Convert.ToInt32(tag_BusyGuard.Attributes["value"].Value);
			
			// The Prey element itself is required: if it is missing, prey is null and the first
			// indexer call throws NullReferenceException. Only its children are optional.
			XmlNode prey = root["Prey"];
			// Parsing through Convert.ToSingle and then casting accepts decimals and truncates
			// toward zero. For example, "2.9" becomes 2 and "-2.9" becomes -2.
			if (prey["DurationSecond"] != null)
				PreySecond = (int)Convert.ToSingle(prey["DurationSecond"].Attributes["value"].Value);
			if (prey["SimilarFactor"] != null)
				FightSimilarFactor = (int)Convert.ToSingle(prey["SimilarFactor"].Attributes["value"].Value);
			if (prey["FreshmanLevel"] != null)
				FreshManLevel = (int)Convert.ToSingle(prey["FreshmanLevel"].Attributes["value"].Value);
			if (prey["ResourceProtectLevel"] != null)
				ResourceProtectLevel = (int)Convert.ToSingle(prey["ResourceProtectLevel"].Attributes["value"].Value);

			// Account and all four of these children are required. A missing element or value
			// attribute throws instead of leaving a default.
			XmlNode _account = root["Account"];
			account.CacheSecond = (int)Convert.ToSingle(_account["CacheSecond"].Attributes["value"].Value);
			account.NetWaitSecond = (int)Convert.ToSingle(_account["NetWaitSecond"].Attributes["value"].Value);
			account.QueryWaitSecond = (int)Convert.ToSingle(_account["QueryWaitSecond"].Attributes["value"].Value);
			account.StatisticSecond = (int)Convert.ToSingle(_account["StatisticSecond"].Attributes["value"].Value);
			XmlNode _autoSave = _account["AutoSave"];
			// AutoSave and ImmediateSave values use Convert.ToInt32, so they must be whole-number
			// text.
			account.autoSave.IntervalSecond = Convert.ToInt32(_autoSave["IntervalSecond"].Attributes["value"].Value);
			account.autoSave.IgnoreSecond = Convert.ToInt32(_autoSave["IgnoreSecond"].Attributes["value"].Value);
			XmlNode _immediateSave = _account["ImmediateSave"];
			account.immediateSave.HeroQuality = Convert.ToInt32(_immediateSave["HeroQuality"].Attributes["value"].Value);
			account.immediateSave.MaterialQuality = Convert.ToInt32(_immediateSave["MaterialQuality"].Attributes["value"].Value);

			// Hub and Node settings are attributes on those elements, not child elements. The ip,
			// zone and publicIP values are stored as raw strings with no format check.
			XmlNode _server = root["Server"];
			XmlNode _hub = _server["Hub"];
			server.hub.ip = _hub.Attributes["ip"].Value;
			server.hub.port = Convert.ToInt32(_hub.Attributes["port"].Value);
			server.hub.retrySecond = Convert.ToInt32(_hub.Attributes["retrySecond"].Value);
			XmlNode _node = _server["Node"];
			server.node.zone = _node.Attributes["zone"].Value;
			server.node.publicIP = _node.Attributes["publicIP"].Value;
			server.node.tcpPort = Convert.ToInt32(_node.Attributes["tcpPort"].Value);
			server.node.udpPort = Convert.ToInt32(_node.Attributes["udpPort"].Value);
			server.node.webSocketPort = Convert.ToInt32(_node.Attributes["webSocketPort"].Value);
		}
	}
}
