/*
 * Reads database connection settings from XML into two DbMessage objects. The DB element is
 * required and fills GameDb. The Manager element is optional, and when it is absent ManagerDb is
 * still created but all its properties stay null. Every value is element text with surrounding
 * whitespace trimmed, and the port is kept as a string.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
    public class DBConfig : _Config
    {
        public class DbMessage
        {
            public string schema { get; set; }
            public string ip { get; set; }
            public string port { get; set; }
            public string user { get; set; }
            public string password { get; set; }
        }
        public DbMessage GameDb { get; private set; }
        public DbMessage ManagerDb { get; private set; }
        //read xml config data to a structured data
        public override void loadData(string data)
        {
            // Both objects are replaced on every call, so a reload never mixes old and new values.
            GameDb = new DbMessage();
            ManagerDb = new DbMessage();

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            // A missing DB element, or any of its five children, makes this block throw a
            // NullReferenceException.
            XmlNode dbNode = rootNode["DB"];
            GameDb.schema = dbNode.SelectSingleNode("schema").InnerText.Trim();
            GameDb.ip = dbNode.SelectSingleNode("ip").InnerText.Trim();
            GameDb.port = dbNode.SelectSingleNode("port").InnerText.Trim();
            GameDb.user = dbNode.SelectSingleNode("user").InnerText.Trim();
            GameDb.password = dbNode.SelectSingleNode("password").InnerText.Trim();

            // Unlike DB, this section is checked for null before use.
            XmlNode managerDbNode = rootNode.SelectSingleNode("Manager");
            if(managerDbNode != null)
            {
                ManagerDb.schema = managerDbNode.SelectSingleNode("schema").InnerText.Trim();
                ManagerDb.ip = managerDbNode.SelectSingleNode("ip").InnerText.Trim();
                ManagerDb.port = managerDbNode.SelectSingleNode("port").InnerText.Trim();
                ManagerDb.user = managerDbNode.SelectSingleNode("user").InnerText.Trim();
                ManagerDb.password = managerDbNode.SelectSingleNode("password").InnerText.Trim();
            }
        }


        //xml tree
        /*
        <?xml version="1.0" encoding="utf-8"?>
        <config>
          <DB>
            <schema>sgame</schema>
            <ip>127.0.0.1</ip>
            <port>3306</port>
            <user>game</user>
            <password>YOUR_PASSWORD</password>
          </DB>
        </config>
        */
    }
}
