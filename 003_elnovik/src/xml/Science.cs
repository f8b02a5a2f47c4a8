/*
 * Parses the science cost config: each item under the spend element becomes a material name and a
 * rank level, keyed by the item's id attribute.
 */
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml {
    /// <summary>
    /// 科技配置解析类
    /// </summary>
    public class Science : _Config {
        public class Param {
            public string material;
            public int rankLevel;
        }
        public Dictionary<string, Param> Spends = new Dictionary<string, Param>();

        public override void loadData(string data) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);
            XmlNode root = xmlDoc.DocumentElement;

            // The element indexer returns the first child named spend, or null if there is none,
            // in which case SelectNodes throws.
            XmlNode spend = root["spend"];
            XmlNodeList items = spend.SelectNodes("item");
            if (items.Count > 0) {
                foreach (XmlNode item in items) {
                    Param p = new Param();
                    p.material = item.SelectSingleNode("material").InnerText;
                    p.rankLevel = System.Convert.ToInt32(item.SelectSingleNode("rankLevel").InnerText);
                    // Ids must be unique across every load into one instance, because
                    // Dictionary.Add throws ArgumentException on a repeated key.
                    Spends.Add(item.Attributes["id"].InnerText, p);
                }
            }
        }
    }
}
