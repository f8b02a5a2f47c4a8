/*
 * Reads each hero element under the root into an Item holding its id and x, y, z coordinates, in
 * document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
    public class HeroMenu : _Config
    {
        public class Item
        {
            public string id;
            public float x;
            public float y;
            public float z;
        }

        public List<Item> items { get; private set; }

        //read xml config data to a structured data
        public override void loadData(string data)
        {
            // A new list is made on every call, so reloading replaces the list rather than
            // appending to it.
            items = new List<Item>();

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            // Sibling walk from the first hero element; other nodes between heroes are skipped,
            // and a missing attribute throws.
            for(XmlNode child = rootNode["hero"]; child != null; child = child.NextSibling)
            {
                if(child.NodeType == XmlNodeType.Element && child.Name == "hero")
                {
                    Item item = new Item();
                    item.id = child.Attributes["id"].Value;
                    item.x = Convert.ToSingle( child.Attributes["x"].Value );
                    item.y = Convert.ToSingle(child.Attributes["y"].Value);
                    item.z = Convert.ToSingle(child.Attributes["z"].Value);

                    items.Add(item);
                }
            }
        }
    }
}
