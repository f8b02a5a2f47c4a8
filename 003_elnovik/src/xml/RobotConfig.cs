/*
 * Builds robot player profiles and robot rules from XML. loadData collects every "robot" and every
 * "rule" element below the root. Each RobotTemplate reads its own attributes and then walks its
 * direct children, passing "heros" and "buildings" blocks to helpers that turn each child into a
 * hero or building entry. GetRuleTemplate scans the rules in file order and returns the first one
 * whose min_fight_num covers the given number. The LoadTemplate methods return true when they
 * finish, and bad input surfaces as an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
	public class RobotConfig : _Config
	{
		#region 机器人模板
		/// <summary>
		/// The shared contract for templates: each one fills itself from a single XML node.
		/// </summary>
		private interface Template {
			bool LoadTemplate (XmlNode node);
		}

		/// <summary>
		/// Reads the id, level and star_grade attributes, all of which are required.
		/// </summary>
		public class HeroTemplate : Template{
			public string id;
			public int level;
			public int star_grade;

			public bool LoadTemplate (XmlNode node) {
				id = node.Attributes["id"].Value;
				level = Convert.ToInt32(node.Attributes["level"].Value);
				star_grade = Convert.ToInt32(node.Attributes["star_grade"].Value);
				
				return true;
			}
		}

		/// <summary>
		/// Reads the id and position attributes, both required.
		/// </summary>
		public class BuildingTemplate : Template{
			public string id;
			public int position;
			
			public bool LoadTemplate (XmlNode node) {
				id = node.Attributes["id"].Value;
				position = Convert.ToInt32(node.Attributes["position"].Value);
				return true;
			}
		}

		public class MissionTemplate : Template{
			public string id;
			public int point;
			
			public bool LoadTemplate (XmlNode node) {
				id = node.Attributes["id"].Value;
				point = Convert.ToInt32(node.Attributes["point"].Value);
				return true;
			}
		}

		/// <summary>
		/// The type, desc, min_fight_num and robot_lv attributes are all required.
		/// </summary>
		public class RuleTemplate : Template{
			public int type; //机器人类型,1一般关注机器人,2好友关注机器人
			public string desc; //机器人简述
			public int min_fight_num; //最小战力
			public int robot_lv;//累计登陆多少次后升级

			public bool LoadTemplate (XmlNode node) {
				type = Convert.ToInt32(node.Attributes["type"].Value);
				desc = node.Attributes["desc"].Value;
				min_fight_num = Convert.ToInt32(node.Attributes["min_fight_num"].Value);
				robot_lv = Convert.ToInt32(node.Attributes["robot_lv"].Value);
				return true;
			}
		}

		/// <summary>
		/// One robot profile, with its resources and stats plus lists of heroes and buildings read
		/// from nested blocks.
		/// </summary>
		public class RobotTemplate : Template{
			public int id;     //玩家ID
			public string name; //玩家名称
			public int level;//主城等级
			public int type;
			public int money;
			public int wood;
			public int food;
			public int deposit;//战功储备
			public int exp;//经验奖励
			public int land_num;
			public int prosperity;
			public int loyalty;
			public int soldier_level;//军营士兵等级
			public int competition_score;
			
			public List<HeroTemplate> heroList = new List<HeroTemplate>();
			public List<BuildingTemplate> buildingList = new List<BuildingTemplate>();
			public List<MissionTemplate> missionList = new List<MissionTemplate>();

			public bool LoadTemplate (XmlNode node) {
				id = Convert.ToInt32(node.Attributes["id"].Value);
				name = node.Attributes["name"].Value;
				level = Convert.ToInt32(node.Attributes["level"].Value);
				type = Convert.ToInt32(node.Attributes["type"].Value);
				money = Convert.ToInt32(node.Attributes["money"].Value);
				wood = Convert.ToInt32(node.Attributes["wood"].Value);
				food = Convert.ToInt32(node.Attributes["food"].Value);
				deposit = Convert.ToInt32(node.Attributes["deposit"].Value);
				exp = Convert.ToInt32(node.Attributes["exp"].Value);
				land_num = Convert.ToInt32(node.Attributes["land_num"].Value);
				prosperity = Convert.ToInt32(node.Attributes["prosperity"].Value);
				loyalty = Convert.ToInt32(node.Attributes["loyalty"].Value);
				soldier_level = Convert.ToInt32(node.Attributes["soldier_level"].Value);
				// This is the only optional attribute, and it stays 0 when absent.
				if (node.Attributes["competition_score"] != null)
					competition_score = Convert.ToInt32(node.Attributes["competition_score"].Value);
				
				// Only direct children are examined, the names are compared case-sensitively, and
				// any other child name is ignored.
				XmlNodeList nodeList = node.ChildNodes;
				for(int i=0; i<nodeList.Count; ++i){
					if(nodeList[i].Name == "heros")
						LoadHerosTemplate(nodeList[i]);
					else if(nodeList[i].Name == "buildings")
						LoadBuildingsTemplate(nodeList[i]);
				}
				
				return true;
			}
			
			/// <summary>
			/// Every child node of the block becomes a HeroTemplate, so the block must contain only
			/// elements that carry the three hero attributes.
			/// </summary>
			private void LoadHerosTemplate (XmlNode node) {
				XmlNodeList heroNodeList = node.ChildNodes;
				for(int i=0; i<heroNodeList.Count; ++i){
					HeroTemplate template = new HeroTemplate();
					template.LoadTemplate(heroNodeList[i]);
					heroList.Add(template);
				}
			}
			
			/// <summary>
			/// Same rule as for heroes: every child node must be an element with id and position
			/// attributes.
			/// </summary>
			private void LoadBuildingsTemplate (XmlNode node) {
				XmlNodeList buildingNodeList = node.ChildNodes;
				for(int i=0; i<buildingNodeList.Count; ++i){
					BuildingTemplate template = new BuildingTemplate();
					template.LoadTemplate(buildingNodeList[i]);
					buildingList.Add(template);
				}
			}
			
			private void LoadMissionsTemplate (XmlNode node) {
				XmlNodeList missionNodeList = node.ChildNodes;
				for(int i=0; i<missionNodeList.Count; ++i){
					MissionTemplate template = new MissionTemplate();
					template.LoadTemplate(missionNodeList[i]);
					missionList.Add(template);
				}
			}
		}
		#endregion
		
		public enum RobotType {
			ENONE = 0,
			EFIRST_ATTENTION = 1,
			EFIRST_PREY = 2,            //被掠夺之后放入关注列表
		}
		
		/// <summary>
		/// These lists are filled only by appending in loadData, so a second load adds duplicates.
		/// </summary>
		public List<RobotTemplate> robotList = new List<RobotTemplate>();
		public List<RuleTemplate> ruleList = new List<RuleTemplate>();
		
		/// <summary>
		/// The first rule in file order whose threshold is at or above fightnum wins. With
		/// thresholds 1000 then 5000, a value of 800 gets the first rule, 3000 gets the second, and
		/// 6000 gets null. If the thresholds were listed 5000 then 1000, a value of 800 would get
		/// the 5000 rule.
		/// </summary>
		public RuleTemplate GetRuleTemplate(int fightnum) {
			foreach (RuleTemplate template in ruleList)
			{
				if(fightnum <= template.min_fight_num)
				{
					return template;
				}
			}
			return null;
		}
		
		public override void loadData(string data) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(data);
			
			XmlElement root = doc.DocumentElement;
			
			// GetElementsByTagName searches all descendants, so robot and rule elements may sit at
			// any depth.
			XmlNodeList robotNodeList = root.GetElementsByTagName("robot");
			for(int i=0 ; i<robotNodeList.Count; i++)
			{
				RobotTemplate template = new RobotTemplate();
				template.LoadTemplate(robotNodeList[i]);
				robotList.Add(template);
			}
			
			XmlNodeList ruleNodeList = root.GetElementsByTagName("rule");
			for(int i=0 ; i<ruleNodeList.Count; i++)
			{
				RuleTemplate template = new RuleTemplate();
				template.LoadTemplate(ruleNodeList[i]);
				ruleList.Add(template);
			}
		}
	}
}
