/*
 * Parses behavior reward XML into a list of rewards, each with an id, a max, a material group and
 * optional packages. loadData appends to rewards without clearing it, so loading twice into one
 * instance holds every item twice.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
    public class BehaviorReward : _Config
    {
        public class RewardPackage
        {
            public int min;
            public int max;
            public string package;
        }

        public class Reward
        {
            public int id;
            public int max;
            public string materialGroup;

            /// <summary>
            /// loadData leaves both flags false and never sets them.
            /// </summary>
            public bool rewardable = false;
            public bool rewarded = false;

            public List<RewardPackage> rewardPackages = new List<RewardPackage>();
        }


        public IList<Reward> rewards = new List<Reward>();


        public override void loadData(string data) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);
            XmlNode root = xmlDoc.DocumentElement;

            XmlNodeList itemNodes = root.SelectNodes("item");

            if (itemNodes.Count > 0) {
                foreach (XmlNode itemNode in itemNodes) {
                    Reward r = new Reward();

                    r.id = Convert.ToInt32(itemNode.SelectSingleNode("id").InnerText);
                    r.max = Convert.ToInt32(itemNode.SelectSingleNode("max").InnerText);
                    r.materialGroup = itemNode.SelectSingleNode("materialgroup").InnerText;

                    // The rankreward element is optional. When it is present, every reward child
                    // needs min, max and package elements, or InnerText fails on a null node.
                    XmlNode rankRewardNode = itemNode.SelectSingleNode("rankreward");
                    if (rankRewardNode != null) {
                        XmlNodeList rewardNodes = rankRewardNode.SelectNodes("reward");
                        foreach (XmlNode rewardNode in rewardNodes) {
                            RewardPackage p = new RewardPackage();
                            // Each package keeps its min and max as given, and rewardPackages
                            // keeps the order of the XML.
                            p.min = Convert.ToInt32(rewardNode.SelectSingleNode("min").InnerText);
                            p.max = Convert.ToInt32(rewardNode.SelectSingleNode("max").InnerText);
                            p.package = rewardNode.SelectSingleNode("package").InnerText;

                            r.rewardPackages.Add(p);
                        }
                    }

                    rewards.Add(r);
                }
            }
        }
    }
}
