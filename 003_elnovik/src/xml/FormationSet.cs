/*
 * Loads display settings for unit formations: a scale factor, an ordered list of count thresholds
 * mapped to view values, and named lists of 2D positions. loadData builds all three from the
 * param, present and formation elements. GetViewNum then looks up a view in the presents list, so
 * it works only after loadData has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using cslib;
using UnityEngine;

namespace elnovik.xml
{
    public class FormationSet : _Config
    {
        public class Param
        {
            public float scale;
        }
        public class Present
        {
            public int num;
            public int view;
        }
        public class Formation
        {
            public List<Vector3> positions = new List<Vector3>();
        }

        public Param param { get; private set; }
        public List<Present> presents { get; private set; }
        public Dictionary<string, Formation> formations { get; private set; }

        /// <summary>
        /// Counts sections whose num is below the argument, stopping at the first that is not, and
        /// returns that section's view. With sections 10, 20 and 50, num 15 passes 10, stops at 20
        /// and returns the second view; num 10 returns the first because the test is strict.
        /// Sections must appear sorted by num, and num must not exceed the last num, or the index
        /// equals presents.Count and the lookup throws.
        /// </summary>
        public int GetViewNum(int num)
        {
            int i = 0;
            foreach(Present p in presents)
            {
                if (num > p.num) ++i;
                else break;
            }
            return presents[i].view;
        }

        //read xml config data to a structured data
        public override void loadData(string data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            // param
            param = new Param();
            XmlNode paramNode = rootNode["param"];
            param.scale = Convert.ToSingle(paramNode.Attributes["scale"].Value);

            // present
            presents = new List<Present>();
            XmlNode presentNode = rootNode["present"];
            // Starts at the first section element and walks its siblings, skipping whitespace,
            // comments and elements with other names.
            for (XmlNode child = presentNode["section"]; child != null; child = child.NextSibling)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == "section")
                {
                    Present p = new Present();
                    p.num = Convert.ToInt32(child.Attributes["num"].Value);
                    p.view = Convert.ToInt32(child.Attributes["view"].Value);

                    presents.Add(p);
                }
            }

            // formation
            formations = new Dictionary<string, Formation>();
            XmlNode formationNode = rootNode["formation"];
            // Every element child of formation is one formation keyed by its own tag name;
            // non-element nodes are stepped over.
            XmlNode child2 = formationNode.FirstChild;
            while(child2 != null)
            {
                if (child2.NodeType != XmlNodeType.Element)
                {
                    child2 = child2.NextSibling;
                    continue;
                }
                Formation formation = new Formation();
                // A formation element with no position children leaves positions empty.
                for (XmlNode child1 = child2["position"]; child1 != null; child1 = child1.NextSibling)
                {
                    if (child1.NodeType == XmlNodeType.Element && child1.Name == "position")
                    {
                        Vector3 pos = new Vector3();
                        pos.x = Convert.ToSingle(child1.Attributes["x"].Value);
                        pos.y = Convert.ToSingle(child1.Attributes["y"].Value);
                        // Only x and y come from XML; z is always 0, so all positions lie in one
                        // plane.
                        pos.z = 0;

                        formation.positions.Add(pos);
                    }
                }
                // Indexer assignment, not Add, so a repeated tag name keeps the later formation.
                formations[child2.Name] = formation;

                child2 = child2.NextSibling;
            }
        }
    }
}
