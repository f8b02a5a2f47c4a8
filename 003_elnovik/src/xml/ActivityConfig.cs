/*
 * Parses the activity XML into timing windows and settings. It reads two integers straight from
 * the root, a list of restore windows, the deposit bonus settings, and begin and end times for the
 * level, pay and sign reward activities. loadData expects every named element to exist, because a
 * missing one yields a null node and a NullReferenceException on InnerText. Dates and the percent
 * value go through Convert, so they are parsed with the current culture.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
    // 系统活动配置
    public class ActivityConfig : _Config
    {
        public class RestoreTime
        {
            public DateTime beginTime;
            public DateTime endTime;
        }

        public class DepositMore
        {
            public DateTime beginTime;
            public DateTime endTime;
            public int spend;

            public float percent;
            public int times;
        }

        public class LevelReward
        {   // 系统活动等级礼包
            public DateTime beginTime;
            public DateTime endTime;
        }

        public class PayReward
        {   // 系统活动首冲礼包
            public DateTime beginTime;
            public DateTime endTime;
        }

        public class SignReward
        {   // 系统活动七日签到
            public DateTime beginTime;
            public DateTime endTime;
        }

        /// <summary>
        /// restoreTimes and depositMore are created once and filled by loadData; loading again
        /// replaces the contents of restoreTimes.
        /// </summary>
        public List<RestoreTime> restoreTimes = new List<RestoreTime>();
        public DepositMore depositMore = new DepositMore();

        public int catchHero { get; private set; } 
        public int moreCatchDeposit { get; private set; }

        public LevelReward levelReward { get; private set; }
        public PayReward payReward { get; private set; }
        public SignReward signReward { get; private set; }

        public override void loadData(string data) {
            XmlDocument xmlDoc = new XmlDocument();
            // Clearing the resolver stops LoadXml from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);
            XmlNode root = xmlDoc.DocumentElement;

            catchHero = Convert.ToInt32(root.SelectSingleNode("catchHero").InnerText);
            moreCatchDeposit = Convert.ToInt32(root.SelectSingleNode("moreCatchDeposit").InnerText);

            XmlNode restore = root.SelectSingleNode("restore");
            XmlNodeList restoreItem = restore.SelectNodes("item");
            // Cleared before refilling so that repeated loads do not pile up windows; a restore
            // element with no item children leaves the list empty.
            restoreTimes.Clear();
            foreach (XmlNode item in restoreItem) {
                // Restore items use lowercase begintime and endtime, unlike the beginTime and
                // endTime tags of the other sections, and XPath names are case-sensitive.
                DateTime begin = Convert.ToDateTime(item.SelectSingleNode("begintime").InnerText);
                DateTime end = Convert.ToDateTime(item.SelectSingleNode("endtime").InnerText);

                RestoreTime r = new RestoreTime();
                r.beginTime = begin;
                r.endTime = end;
                restoreTimes.Add(r);
            }

            XmlNode depositMoreNode = root.SelectSingleNode("depositMore");
            // The existing depositMore object is updated in place, so references taken before a
            // reload see the new values.
            depositMore.beginTime = Convert.ToDateTime(depositMoreNode.SelectSingleNode("beginTime").InnerText);
            depositMore.endTime = Convert.ToDateTime(depositMoreNode.SelectSingleNode("endTime").InnerText);
            depositMore.spend = Convert.ToInt32(depositMoreNode.SelectSingleNode("spend").InnerText);
            depositMore.percent = Convert.ToSingle(depositMoreNode.SelectSingleNode("percent").InnerText);
            depositMore.times = Convert.ToInt32(depositMoreNode.SelectSingleNode("times").InnerText);

            XmlNode levelReadNode = root.SelectSingleNode("LevelReward");
            // Unlike depositMore, the three reward windows are replaced with new objects on each
            // load, so references taken earlier keep the old times.
            levelReward = new LevelReward();
            levelReward.beginTime = Convert.ToDateTime(levelReadNode.SelectSingleNode("beginTime").InnerText);
            levelReward.endTime = Convert.ToDateTime(levelReadNode.SelectSingleNode("endTime").InnerText);

            XmlNode payRewardNode = root.SelectSingleNode("PayReward");
            payReward = new PayReward();
            payReward.beginTime = Convert.ToDateTime(payRewardNode.SelectSingleNode("beginTime").InnerText);
            payReward.endTime = Convert.ToDateTime(payRewardNode.SelectSingleNode("endTime").InnerText);

            XmlNode signRewardNode = root.SelectSingleNode("SignReward");
            signReward = new SignReward();
            signReward.beginTime = Convert.ToDateTime(signRewardNode.SelectSingleNode("beginTime").InnerText);
            signReward.endTime = Convert.ToDateTime(signRewardNode.SelectSingleNode("endTime").InnerText);
        }
    }
}
