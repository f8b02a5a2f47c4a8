// Stand-in for the game server's account store: one account as the server holds it in memory, read from the seed file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using elnovik;

namespace GameServer
{
	/// <summary>
	/// The values are kept as the client's handlers unbox them: attributes by Account.SyncKey, each building's
	/// attributes by its BuildingAttributes key (2 to 10), each hero's by Hero.SyncKey (2 to 6); enums as int.
	/// </summary>
	public partial class StoredAccount
	{
		// BuildingAttributes keys 2 to 10, by the Building property each one fills.
		static readonly string[] buildingKeys = { "excelID", "state", "stateTime", "product", "outputRatio", "hero", "robNum", "holdTime", "usedWareHouseCount" };

		public uint id;
		/// <summary>
		/// The device (join's UID) the account belongs to.
		/// </summary>
		public string device;
		public Account.AccountState accountState;
		public DateTime logoffTime;
		/// <summary>
		/// The game state the client last asked for (a GameState.Type as int).
		/// </summary>
		public int gameState;
		public readonly Dictionary<byte, object> attributes = new Dictionary<byte, object>();
		public readonly SortedDictionary<int, Dictionary<byte, object>> buildings = new SortedDictionary<int, Dictionary<byte, object>>();
		public readonly SortedDictionary<string, Dictionary<byte, object>> heroes = new SortedDictionary<string, Dictionary<byte, object>>(StringComparer.Ordinal);
		public readonly SortedDictionary<string, int> materials = new SortedDictionary<string, int>(StringComparer.Ordinal);
		public readonly SortedDictionary<string, int> tutorials = new SortedDictionary<string, int>(StringComparer.Ordinal);
		public readonly SortedDictionary<int, float> timers = new SortedDictionary<int, float>();
		/// <summary>
		/// The seed's other child elements (mail, equipment, ...), by element name, for the handlers that read them.
		/// </summary>
		public readonly List<XmlElement> seed = new List<XmlElement>();

		public StoredAccount(uint id, string device)
		{
			this.id = id;
			this.device = device;
			// Every attribute starts at the default of its type, as a new client account does.
			foreach (Account.SyncKey key in Enum.GetValues(typeof(Account.SyncKey)))
			{
				if (key != Account.SyncKey.id)
				{
					Type type = Wire(typeof(Account).GetProperty(key.ToString()).PropertyType);
					attributes[(byte)key] = type == typeof(string) ? null : Activator.CreateInstance(type);
				}
			}
		}

		public object this[Account.SyncKey key]
		{
			get { return attributes[(byte)key]; }
			set { attributes[(byte)key] = value; }
		}

		public string nickname
		{
			get { return (string)this[Account.SyncKey.nickname]; }
		}

		/// <summary>
		/// The summary the head list carries.
		/// </summary>
		public AccountHead Head()
		{
			AccountHead head = new AccountHead(id);
			head.logoffTime = logoffTime;
			head.accountState = accountState;
			head.name = (string)this[Account.SyncKey.name] ?? "";
			head.nickname = nickname ?? "";
			return head;
		}

		/// <summary>
		/// Fills the account from an element of the seed file: attributes from the attributes element (by SyncKey
		/// name), then building, hero, material, tutorial and timer elements.
		/// </summary>
		public void Load(XmlElement element)
		{
			if (element.HasAttribute("state"))
			{
				accountState = (Account.AccountState)Enum.Parse(typeof(Account.AccountState), element.GetAttribute("state"));
			}
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
				{
					continue;
				}
				switch (child.Name)
				{
				case "attributes":
					foreach (XmlAttribute a in child.Attributes)
					{
						Account.SyncKey key = (Account.SyncKey)Enum.Parse(typeof(Account.SyncKey), a.Name);
						this[key] = Parse(a.Value, typeof(Account).GetProperty(a.Name).PropertyType);
					}
					break;
				case "building":
					Dictionary<byte, object> building = NewBuilding();
					Fill(building, child, typeof(Building), name => Array.IndexOf(buildingKeys, name) + 2);
					buildings[Int(child.GetAttribute("position"))] = building;
					break;
				case "hero":
					Dictionary<byte, object> hero = new Dictionary<byte, object>();
					for (Hero.SyncKey key = Hero.SyncKey.Start; key < Hero.SyncKey.Count; key++)
					{
						hero[(byte)key] = 0;
					}
					Fill(hero, child, typeof(Hero), name => Convert.ToInt32(Enum.Parse(typeof(Hero.SyncKey), name)));
					heroes[child.GetAttribute("id")] = hero;
					break;
				case "material":
					materials[child.GetAttribute("id")] = Int(child.GetAttribute("num"));
					break;
				case "tutorial":
					tutorials[child.GetAttribute("id")] = Int(child.GetAttribute("step"));
					break;
				case "timer":
					timers[Int(child.GetAttribute("id"))] = Convert.ToSingle(child.GetAttribute("time"), CultureInfo.InvariantCulture);
					break;
				default:
					seed.Add(child);
					break;
				}
			}
		}

		/// <summary>
		/// A building's attributes, each at the default of its type.
		/// </summary>
		static Dictionary<byte, object> NewBuilding()
		{
			Dictionary<byte, object> building = new Dictionary<byte, object>();
			for (int i = 0; i < buildingKeys.Length; i++)
			{
				Type type = Wire(typeof(Building).GetProperty(buildingKeys[i]).PropertyType);
				building[(byte)(i + 2)] = type == typeof(string) ? null : Activator.CreateInstance(type);
			}
			return building;
		}

		// Every XML attribute but the element's key names a property of the model type; its key comes from keyOf.
		static void Fill(Dictionary<byte, object> values, XmlElement element, Type model, Func<string, int> keyOf)
		{
			foreach (XmlAttribute a in element.Attributes)
			{
				if (a.Name == "id" || a.Name == "position")
				{
					continue;
				}
				values[(byte)keyOf(a.Name)] = Parse(a.Value, model.GetProperty(a.Name).PropertyType);
			}
		}

		// The type a value of the property travels as: an enum as its integer type.
		static Type Wire(Type type)
		{
			return type.IsEnum ? Enum.GetUnderlyingType(type) : type;
		}

		static object Parse(string text, Type type)
		{
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Convert.ChangeType(Enum.Parse(type, text), Enum.GetUnderlyingType(type));
			}
			if (type == typeof(DateTime))
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		static int Int(string text)
		{
			return Convert.ToInt32(text, CultureInfo.InvariantCulture);
		}
	}
}
