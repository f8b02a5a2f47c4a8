/*
 * Reads four notification settings from required root children: staytime as a float and the rest
 * as integers, overwriting the fields on each call.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
    public class NoticeConfig : _Config
    {
        public float staytime;     // 通知滞留时间
        public int times;           // 一次礼包抢购通知次数
        public int interval;        // 通知间隔
        public int heroTimes;       // 通知最大次数
        
        public override void loadData(string data) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);
            XmlNode root = xmlDoc.DocumentElement;

            staytime = Convert.ToSingle(root.SelectSingleNode("staytime").InnerText);
            times = Convert.ToInt32(root.SelectSingleNode("times").InnerText);
            interval = Convert.ToInt32(root.SelectSingleNode("interval").InnerText);
            // The element is the lowercase herotimes; a missing element throws
            // NullReferenceException.
            heroTimes = Convert.ToInt32(root.SelectSingleNode("herotimes").InnerText);
        }
    }
}
