/*
 * Reads skill settings from XML into preallocated objects: a wake-star value for innate skills,
 * three cost pack names, and slotNum slot entries. loadData fills innate and cost in place and
 * replaces each array entry with a new Slot read from elements named slot0, slot1 and so on. Every
 * element and attribute it reads is required.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
	public class SkillParam : _Config
	{
		/// <summary>
		/// This value sets both the array length and the loop bound, so changing it changes which
		/// slotN elements are required.
		/// </summary>
		public static readonly int slotNum = 3;
		public class Innate {
			public int WakeStar{ get; internal set; }
		}
		public Innate innate = new Innate();
		public class Cost {
			public string learn{ get; internal set; }
			public string forget{ get; internal set; }
			public string forgetVip{ get; internal set;}
		}
		public Cost cost = new Cost();
		public class Slot {
			public int level{ get; internal set; }
			public string pack{ get; internal set; }
			public float chance{ get; internal set; }
		}
		/// <summary>
		/// Each entry is null until loadData assigns it.
		/// </summary>
		public Slot[] slots = new Slot[slotNum];

		public override void loadData(string data)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(data);

			XmlNode root = doc.DocumentElement;
			XmlNode nodes = root["innate"];
			innate.WakeStar = Convert.ToInt32(nodes["wakeStar"].Attributes["value"].Value);
			XmlNode costs = root["cost"];
			cost.learn = costs["learn"].Attributes["pack"].Value;
			cost.forget = costs["forget"].Attributes["pack"].Value;
			cost.forgetVip = costs["forgetVip"].Attributes["pack"].Value;

			for (int i = 0; i < slotNum; ++i) {
				// The element name is built from the index, so i = 0 reads "slot0". If that
				// element is missing, item is null and the next line throws.
				XmlNode item = root["slot"+i];
				slots [i] = new Slot ();
				slots [i].level = Convert.ToInt32 (item.Attributes ["level"].Value);
				slots [i].pack = item.Attributes ["pack"].Value;
				slots [i].chance = Convert.ToSingle (item.Attributes ["chance"].Value);
			}
		}
	}
}
