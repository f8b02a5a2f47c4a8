/*
 * Fills two small sections from XML: global with maxStarGrade and challengeDropNum, and practice
 * with practiceLeveMul, each an integer from a value attribute on a named child element.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
    public class HeroParam : _Config
    {
        public class Global
        {
            public int maxStarGrade;
            public int challengeDropNum;
        }
        public class Practice
        {
            public int practiceLeveMul;
        }

        //公共数据
        public Global global { get; set; }

        //演武
        public Practice practice { get; set; }

        //read xml config data to a structured data
        public override void loadData(string data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            XmlNode globalNode = rootNode["global"];
            global = new Global();
            global.maxStarGrade = Convert.ToInt32(globalNode["maxStarGrade"].Attributes["value"].Value);
            global.challengeDropNum = Convert.ToInt32(globalNode["challengeDropNum"].Attributes["value"].Value);


            // Read after global, so a missing practice element throws while the new global is
            // already set.
            XmlNode practiceNode = rootNode["practice"];
            practice = new Practice();
            practice.practiceLeveMul = Convert.ToInt32(practiceNode["practiceLeveMul"].Attributes["value"].Value);
        }
    }
}
