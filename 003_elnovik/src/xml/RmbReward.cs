/*
 * Parses dated reward activities, each holding reward tiers with an id, min, max and optional hero
 * names, and chooses among them by the current clock. rewards and CurrentActive select the one
 * activity that has begun and ends more than a day from now. NextActive lists the activities that
 * start more than a day from now. loadData appends to actives without clearing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace elnovik.xml
{
    public class RmbReward : _Config
    {
        public class Reward
        {
            public int id;
            public int min;
            public int max;
            public IList<string> heros = new List<string>();

            public bool rewardable = false;        // 可领取
            public bool rewarded = false;            // 已领取
        }

        public class Active
        {   // 限时知己活动
            public DateTime beginTime = DateTime.MinValue;
            public DateTime endTime = DateTime.MaxValue;
            public IList<Reward> rewards = new List<Reward>();
        }

        public IList<Active> actives = new List<Active>();

        /// <summary>
        /// 返回当前活动的奖励列表（无当前活动时为null）
        /// </summary>
        public IList<Reward> rewards {
            get {
                var active = actives.SingleOrDefault(a =>
                    a.beginTime < DateTime.Now && a.endTime > DateTime.Now.AddDays(1));

                return active != null ? active.rewards : null;
            }
        }

        /// <summary>
        /// 当前的知己奖励活动
        /// </summary>
        public Active CurrentActive {
            get {
                var active = actives.SingleOrDefault(a =>
                    a.beginTime < DateTime.Now && a.endTime > DateTime.Now.AddDays(1));

                // Falls back to a fresh Active spanning MinValue to MaxValue with no rewards, so
                // this property never returns null, unlike rewards.
                return active == null ? new Active() : active;
            }
        }

        /// <summary>
        /// 之后的知己奖励活动，按开始时间排序
        /// </summary>
        public IList<Active> NextActive {
            get {
                // An activity that begins within the next day matches neither this filter nor the
                // current-activity filter.
                return actives.Where(a => a.beginTime > DateTime.Now.AddDays(1))
                    .OrderBy(a => a.beginTime)
                    .ToList();
            }
        }

        public override void loadData(string data) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);
            XmlNode root = xmlDoc.DocumentElement;

            XmlNodeList activesNodes = root.SelectNodes("active");
            if (activesNodes.Count > 0) {
                foreach (XmlNode activeNode in activesNodes) {
                    Active active = new Active();
                    // begintime and endtime are required attributes; heros is optional, and its
                    // hero names are kept in order.
                    active.beginTime = Convert.ToDateTime(activeNode.Attributes["begintime"].Value);
                    active.endTime = Convert.ToDateTime(activeNode.Attributes["endtime"].Value);

                    XmlNodeList items = activeNode.SelectNodes("item");
                    if (items.Count > 0) {
                        foreach (XmlNode item in items) {
                            Reward r = new Reward();
                            r.id = Convert.ToInt32(item.SelectSingleNode("id").InnerText);
                            r.min = Convert.ToInt32(item.SelectSingleNode("min").InnerText);
                            r.max = Convert.ToInt32(item.SelectSingleNode("max").InnerText);
                            var heroNode = item.SelectSingleNode("heros");
                            if (heroNode != null) {
                                var heroList = heroNode.SelectNodes("hero");
                                foreach (XmlNode heroItem in heroList) {
                                    r.heros.Add(heroItem.InnerText);
                                }
                            }

                            active.rewards.Add(r);
                        }
                    }

                    actives.Add(active);
                }
            }
        }
    }
}
