/*
 * Loads plunder lookup tables from XML and answers lookups against them. loadData collects every
 * "manor" and every "fighting" element at any depth under the root, in document order, and each
 * template reads its own attributes. FindManor matches a level exactly, and FindFighting matches a
 * half-open range. Both return the first matching entry in file order, or null if none matches.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
	public class RobConfig : _Config
	{
		public class ManorTemplate {
			public int level { get; private set; }
			public int money { get; private set; }
			public int wood { get; private set; }
			public float ratio { get; private set; }
			/// <summary>
			/// All four attributes are required. The lv attribute feeds level, and ratio may be a
			/// decimal.
			/// </summary>
			public void LoadTemplate(XmlNode node){
				level = Convert.ToInt32(node.Attributes["lv"].Value);
				money = Convert.ToInt32(node.Attributes["money"].Value);
				wood = Convert.ToInt32(node.Attributes["wood"].Value);
				ratio = Convert.ToSingle(node.Attributes["ratio"].Value);
			}
		}
		public class FightingTemplate {
			public int min{ get; private set; }
			public int max{ get; private set; }
			public float ratio{ get; private set; }
			
			public void LoadTemplate(XmlNode node){
				min = Convert.ToInt32(node.Attributes["min"].Value);
				max = Convert.ToInt32(node.Attributes["max"].Value);
				ratio = Convert.ToSingle(node.Attributes["ratio"].Value);
			}
		}
		private List<ManorTemplate> manorTemplate = new List<ManorTemplate>();
		private List<FightingTemplate> fightingTemplate = new List<FightingTemplate> ();
		
		/// <summary>
		/// Uses exact equality, so a level with no manor entry returns null.
		/// </summary>
		public ManorTemplate FindManor(int lv) {  //根据主城等级来获得对应掠夺资源数量
			return manorTemplate.Find (delegate(ManorTemplate template) {
				if (lv == template.level) 
					return true;
				return false;});
		}
		/// <summary>
		/// An entry matches when min &lt; fighting &lt;= max. With entries 0–100 and 100–200, a
		/// value of 100 picks the first and 101 picks the second, while 0 matches neither and
		/// returns null.
		/// </summary>
		public FightingTemplate FindFighting (int fighting) { 
			return fightingTemplate.Find (delegate(FightingTemplate template) {
				if (fighting > template.min && fighting <= template.max)
					return true;
				return false;});

		}
		public override void loadData(string data)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(data);
			
			XmlElement root = doc.DocumentElement;
			
			// GetElementsByTagName searches all descendants, not just the root's direct children.
			XmlNodeList manorNodeList = root.GetElementsByTagName("manor");
			for(int i=0 ; i<manorNodeList.Count; i++)
			{
				ManorTemplate template = new ManorTemplate ();
				template.LoadTemplate(manorNodeList[i]);
				manorTemplate.Add (template);
			}
			
			XmlNodeList fightingNodeList = root.GetElementsByTagName("fighting");
			for(int i=0 ; i<fightingNodeList.Count; i++)
			{
				FightingTemplate template = new FightingTemplate ();
				template.LoadTemplate(fightingNodeList[i]);
				fightingTemplate.Add (template);
			}		
		}
	}
}
