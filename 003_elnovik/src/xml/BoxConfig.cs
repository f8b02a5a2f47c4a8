/*
 * Loads box definitions from XML and precomputes, for each box, a cumulative probability band per
 * reward type. loadData reads every item child of the root into a Box keyed by its box name,
 * collecting reward types keyed by id with their weights. A second pass then normalises those
 * weights into consecutive min-to-max slices of the range 0 to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace elnovik.xml
{
    public class BoxConfig : _Config
    {
        public class Box
        {
            public string boxName;
            public string boxKey;
            public int num;
            /// <summary>
            /// Keyed by rewardTypeId, so a repeated id within one box makes Add throw
            /// ArgumentException.
            /// </summary>
            public Dictionary<int, RewardType> rewardTypes = new Dictionary<int, RewardType>();
        }
        public class RewardType
        {
            public int rewardTypeId;
            public float weight;

            /// <summary>
            /// min and max are not read from XML; loadData derives them as the start and end of
            /// this type's share of the 0 to 1 range.
            /// </summary>
            public float min;
            public float max;
        }
        //read xml config data to a structured data
        public Dictionary<string, Box> Boxes = new Dictionary<string, Box>();
        public override void loadData(string data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            // Only direct item children of the root are boxes; the nested item elements under
            // rewardTypes are read separately below.
            XmlNodeList boxNodes = rootNode.SelectNodes("item");

            if (boxNodes.Count > 0)
            {
                foreach (XmlNode node in boxNodes)
                {
                    Box box = new Box();

                    box.boxName = node.SelectSingleNode("box").InnerText;
                    box.boxKey = node.SelectSingleNode("key").InnerText;
                    box.num = Convert.ToInt32(node.SelectSingleNode("num").InnerText);
                    XmlNodeList rewardTypeNodes = node.SelectSingleNode("rewardTypes").SelectNodes("item");
                    if(rewardTypeNodes.Count>0)
                    {
                        foreach(XmlNode n in rewardTypeNodes)
                        {
                            RewardType rt = new RewardType();
                            rt.rewardTypeId = Convert.ToInt32(n.SelectSingleNode("rewardType").InnerText);
                            rt.weight = Convert.ToSingle( n.SelectSingleNode("weight").InnerText );
                            box.rewardTypes.Add(rt.rewardTypeId, rt);
                        }
                    }

                    Boxes.Add(box.boxName, box);
                }


                //calculate percentage params
                foreach (KeyValuePair<string, Box> box in Boxes)
                {
                    float tempVal = 0;
                    // Weights are summed per box; with weights 1 and 3 the total is 4, giving
                    // slices 0 to 0.25 and 0.25 to 1.0 in the dictionary's enumeration order.
                    float totelWeight = box.Value.rewardTypes.Values.Select(b => b.weight).Sum();
                    foreach (KeyValuePair<int, RewardType> rt in box.Value.rewardTypes)
                    {
                        float percentage = rt.Value.weight / totelWeight;

                        rt.Value.min = tempVal;
                        rt.Value.max = tempVal + percentage;
                        // The running total makes each slice start where the previous one ended,
                        // so the slices touch with no gaps.
                        tempVal += percentage;
                    }
                }



            }
        }
    }
}
