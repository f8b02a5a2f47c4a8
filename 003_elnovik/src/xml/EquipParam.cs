/*
 * Reads a single integer, upgradeLevel, from an attribute on the root's global element into a new
 * Global object.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
    public class EquipParam : _Config
    {
        public class Global
        {
            public int upgradeLevel;
        }

        //公共数据
        public Global global { get; set; }

        //read xml config data to a structured data
        public override void loadData(string data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            XmlNode globalNode = rootNode["global"];
            global = new Global();
            // Here the value is an attribute of global itself rather than a value attribute on a
            // child element; non-integer text throws FormatException.
            global.upgradeLevel = Convert.ToInt32(globalNode.Attributes["upgradeLevel"].Value);
        }
    }
}
