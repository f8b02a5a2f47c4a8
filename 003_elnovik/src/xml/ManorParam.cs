/*
 * Loads manor settings from XML in a fixed order: global values, prosperity, five plain numbers
 * read as root child text, the supplies reset time and price list, then the solar term names. Most
 * global values come from value attributes, but the three speed-up items also carry a time
 * attribute on the same element. supplies and solarterms are created with the object and only ever
 * added to, so loadData is meant to run once per instance; a second call throws on the first
 * repeated supply name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
    public class ManorParam : _Config
    {
        public class Global
        {
            public float depreciation;
            public string speedupItemLv1;
            public string speedupItemLv2;
            public string speedupItemLv3;
            /// <summary>
            /// Times stay as the raw attribute strings; no number parsing is done for them.
            /// </summary>
            public string speedupItemLv1Time;
            public string speedupItemLv2Time;
            public string speedupItemLv3Time;
            public string buildingMoveItem;
            public int oneScoreSubDepositCount;
            public int oneScoreSubLuckCount;

            public int buyHeroUpperLimitNum;
            public int buyHeroUpperLimitTotalNum;
        }

        public class Supplies
        {
            public int resetTime;
            public Item itemSalt;
            public Item itemPottery;
            public Item itemSilk;
            public class Item
            {
                public int desire;
                public float price;
            }
        }

        public class Prosperity
        {
            public int standard;
            public int increase;
            public int decrease;
        }

        public class Item
        {
            public string name;
            public int desire;
            public float price;
            public float min;
        }

        /// <summary>
        /// Most of these are read from root-level element text rather than value attributes;
        /// resetTime instead comes from the resetTime attribute of supplies.
        /// </summary>
        public int levyLoyalty;
        public int levyProsperity;
        public int resetTime;
        public int initCommodity;
        public int resetTimeUnit;
        public float manualPer;

        public Global global { get; private set; }
        public Prosperity prosperity { get; private set; }

        /// <summary>
        /// Keyed by each item's name, so a repeated name makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, Item> supplies = new Dictionary<string, Item>();

        public List<string> solarterms = new List<string>();


        //read xml config data to a structured data
        public override void loadData(string data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            XmlNode globalNode = rootNode["global"];
            global = new Global();

            global.depreciation = Convert.ToSingle(globalNode["depreciation"].Attributes["value"].Value);
            global.speedupItemLv1 = globalNode["speedupItemLv1"].Attributes["value"].Value;
            global.speedupItemLv2 = globalNode["speedupItemLv2"].Attributes["value"].Value;
            global.speedupItemLv3 = globalNode["speedupItemLv3"].Attributes["value"].Value;
            // The same speedupItemLvN element supplies both the item, from its value attribute,
            // and its time, from its time attribute.
            global.speedupItemLv1Time = globalNode["speedupItemLv1"].Attributes["time"].Value;
            global.speedupItemLv2Time = globalNode["speedupItemLv2"].Attributes["time"].Value;
            global.speedupItemLv3Time = globalNode["speedupItemLv3"].Attributes["time"].Value;
            global.buildingMoveItem = globalNode["buildingMoveItem"].Attributes["value"].Value;
            // These element names start with a capital letter while the fields do not; XML lookup
            // is case-sensitive, so the file must match exactly.
            global.oneScoreSubDepositCount = Convert.ToInt32(globalNode["OneScoreSubDepositCount"].Attributes["value"].Value);
            global.oneScoreSubLuckCount = Convert.ToInt32(globalNode["OneScoreSubLuckCount"].Attributes["value"].Value);

            global.buyHeroUpperLimitNum = Convert.ToInt32(globalNode["BuyHeroUpperLimitNum"].Attributes["value"].Value);
            global.buyHeroUpperLimitTotalNum = Convert.ToInt32(globalNode["BuyHeroUpperLimitTotalNum"].Attributes["value"].Value);

            XmlNode eventNode = rootNode["prosperity"];
            prosperity = new Prosperity();

            prosperity.standard = Convert.ToInt32(eventNode["standard"].Attributes["value"].Value);
            prosperity.increase = Convert.ToInt32(eventNode["increase"].Attributes["value"].Value);
            prosperity.decrease = Convert.ToInt32(eventNode["decrease"].Attributes["value"].Value);

            // A bare name in SelectSingleNode matches direct children of root only; a missing one
            // yields null and the InnerText access throws.
            levyLoyalty = Convert.ToInt32(rootNode.SelectSingleNode("levyLoyalty").InnerText);
            levyProsperity = Convert.ToInt32(rootNode.SelectSingleNode("levyProsperity").InnerText);
            initCommodity = Convert.ToInt32(rootNode.SelectSingleNode("initCommodity").InnerText);
            resetTimeUnit = Convert.ToInt32(rootNode.SelectSingleNode("resetTimeUnit").InnerText);
            manualPer = Convert.ToSingle(rootNode.SelectSingleNode("manualPer").InnerText);

            XmlNode suppliesNode = rootNode["supplies"];
            // For an attribute node InnerText is its value, so this reads the resetTime attribute
            // of supplies.
            resetTime = Convert.ToInt32(suppliesNode.Attributes["resetTime"].InnerText);

            XmlNodeList suppliesNodes = suppliesNode.SelectNodes("item");
            // Every item child of supplies becomes one entry, and its name, desire and price
            // elements are required.
            foreach(XmlNode node in suppliesNodes)
            {
                Item item = new Item();
                item.name = node.SelectSingleNode("name").InnerText;
                item.desire = Convert.ToInt32(node.SelectSingleNode("desire").InnerText);
                item.price = Convert.ToSingle(node.SelectSingleNode("price").InnerText);
                // min is optional; without it the item keeps the default 0.
                if(node.SelectSingleNode("min") != null) item.min = Convert.ToSingle(node.SelectSingleNode("min").InnerText);
                supplies.Add(item.name, item);
            }

            // Names are added in document order, so each list index follows the XML order.
            XmlNode solartermNode = rootNode.SelectSingleNode("solarterm");
            XmlNodeList solartermNodes = solartermNode.SelectNodes("item");
            foreach(XmlNode node in solartermNodes)
            {
                solarterms.Add(node.InnerText);
            }
        }
    }
}
