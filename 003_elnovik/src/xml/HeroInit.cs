/*
 * Parses hero init XML into a list of entries, taking the id, camp and stage names from each hero
 * element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
    public class HeroInit : _Config
    {
        public class Item
        {
            public string id;
            public int camp;
            public List<string> stage = new List<string>();
        }

        private List<Item> _items;

        public List<Item> items {
            get { return _items; }
            private set {
                _items = value;
            }
        }

        public override void loadData(string data) {
            // A new list is made on every load, so a list obtained from items before a reload
            // keeps the old entries.
            items = new List<Item>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);
            XmlNode root = xmlDoc.DocumentElement;

            XmlNodeList itemNodes = root.SelectNodes("hero");

            foreach (XmlNode itemNode in itemNodes) {
                Item item = new Item();
                // id and camp are attributes, not child elements; if one is missing, the indexer
                // returns null and .Value throws.
                item.id = itemNode.Attributes["id"].Value;
                item.camp = Convert.ToInt32(itemNode.Attributes["camp"].Value);

                XmlNodeList stages = itemNode.SelectNodes("stage");
                foreach (XmlNode stage in stages) {
                    item.stage.Add(stage.InnerText);
                }

                items.Add(item);
            }
        }
    }
}
