/*
 * Reads ranking settings from XML: six display flags, a top-rank count, and lists of daily and
 * rank rewards. The flags are the integer text of same-named child elements, and only the value 1
 * counts as true. The reward lists are created at field declaration and loadData only appends to
 * them, so loading twice into one object duplicates the entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
	public class RankConfig : _Config
	{
		/// <summary>
		/// One rank band: min and max bound the ranks, and package names the reward given.
		/// </summary>
		public class Reward
		{
			public int min;
			public int max;
			public string package;
		}

		public List<string> DailyReward = new List<string>();
		public List<Reward> RankReward = new List<Reward>();
		public bool showFightingComposite = false;
		public bool showFightingMoney = false;
		public bool showFightingFood = false;
		public bool showFightingCompetition = false;
		public bool showFightingFighting = false;
		public bool showFightingLevel = false;
		public int RankTop { get; private set; }
		public override void loadData(string data)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(data);

			XmlNode root = doc.DocumentElement;
			// The text is parsed as an integer, so "1" gives true and "0" or "2" give false. Text
			// such as "true" throws FormatException, and a missing element throws
			// NullReferenceException.
			showFightingComposite = Convert.ToInt32(root.SelectSingleNode("showFightingComposite").InnerText) == 1;
			showFightingMoney = Convert.ToInt32(root.SelectSingleNode("showFightingMoney").InnerText) == 1;
			showFightingFood = Convert.ToInt32(root.SelectSingleNode("showFightingFood").InnerText) == 1;
			showFightingCompetition = Convert.ToInt32(root.SelectSingleNode("showFightingCompetition").InnerText) == 1;
			showFightingFighting = Convert.ToInt32(root.SelectSingleNode("showFightingFighting").InnerText) == 1;
			showFightingLevel = Convert.ToInt32(root.SelectSingleNode("showFightingLevel").InnerText) == 1;
			
			// Takes the first direct child named item, whose value attribute is required.
			XmlNode item = root["item"];
			RankTop = Convert.ToInt32 (item.Attributes ["value"].Value);

			// Daily rewards are optional, and each dailyreward element contributes its text in
			// file order.
			item = root.SelectSingleNode("dailyrewards");
			if (item != null) {
				XmlNodeList dailyrewards = item.SelectNodes ("dailyreward");
				if (dailyrewards.Count > 0) {
					foreach (XmlNode node in dailyrewards) {
						DailyReward.Add (node.InnerText);
					}
				}
			}

			item = root.SelectSingleNode ("rankreward");
			if (item != null) {
				XmlNodeList rankrewards = item.SelectNodes ("reward");
				// Each reward must contain min, max and package children, and rewards are kept in
				// file order.
				foreach (XmlNode node in rankrewards) {
					Reward reward = new Reward ();
					reward.min = Convert.ToInt32 (node.SelectSingleNode ("min").InnerText);
					reward.max = Convert.ToInt32 (node.SelectSingleNode ("max").InnerText);
					reward.package = node.SelectSingleNode ("package").InnerText;
					
					RankReward.Add (reward);
				}
			}
		}
	}
}
