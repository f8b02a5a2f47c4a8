/*
 * Parses a summoning configuration XML string into public fields that other code reads: star
 * tables, gem colour weights, formation ratio bands, luck tables, exchange rewards and summon
 * costs. loadData walks the root element section by section in a fixed order. It converts
 * attribute values or child-element text with Convert and stores them in the fields and nested
 * parameter classes declared here. Most sections are required, and a missing one stops parsing
 * with an exception; only orgParams and lucks are skipped when absent. RewardParam and
 * ExchangeParam compute their quantities lazily, drawing a new random number on every read of Num.
 */
using elnovik;
using System;
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
    public class SummonHero : _Config
    {
        /// <summary>
        /// One line/ratio pair read from the attributes of a param element; OrgParam keeps these
        /// pairs in document order.
        /// </summary>
        public class orgQualityParam 
        { 
            public float line = 0f; 
            public float ratio = 0f; 
        }
        /// <summary>
        /// Three weights for one gem colour, taken from the bp1, bp2 and bp3 attributes of a child
        /// of the gem element; gemQualities keys each set by that child's element name.
        /// </summary>
        public class QualityParam
        {
            public float Bp1 = 0f;
            public float Bp2 = 0f;
            public float Bp3 = 0f;
        }

        public int noticeMinStar = 0;

        public float speedupDepositParam;
        /// <summary>
        /// Keyed by the text of each luck element's material child; the inner map goes from a
        /// quality id attribute to its num attribute.
        /// </summary>
        public Dictionary<string, Dictionary<int, int>> luckParams = new Dictionary<string, Dictionary<int, int>>();
        /// <summary>
        /// Keeps 100 when the lucks section is absent; otherwise loadData replaces it with the
        /// section's base attribute.
        /// </summary>
        public int luckBase = 100;
        /// <summary>
        /// The initial 3 is always overwritten, because loadData reads a frontOrg element
        /// unconditionally.
        /// </summary>
        public int frontOrg = 3;
        public List<OrgParam> orgParams = new List<OrgParam>();
        public Dictionary<int, int> starExp = new Dictionary<int, int>();
        public Dictionary<int, int> backStar = new Dictionary<int, int>();
        public Dictionary<int, string> starsMaterial = new Dictionary<int, string>();
        /// <summary>
        /// Recreated on every loadData call, as itemExchange is; the collections filled with Add
        /// are created once with the object and are not cleared here.
        /// </summary>
        public Dictionary<string, QualityParam> gemQualities;
        public int GetHavedHeroStarCount {get; private set;}
        public int SummonOrangeColorCount { get; private set; }
        public Dictionary<string, SummonCost> listSummonCost = new Dictionary<string, SummonCost>();

        public enum RewardType
        {
            ERTYPE_SAME_FACTION = 0,	//相同阵营随机
            ERTYPE_SAME_PROFESSION,		//相同职业随机
            ERTYPE_SAME_PREFAB,			//相同Prefab
        }

        public class RewardParam
        {
            public RewardType Type;
            public string ItemId;
            public int RndMin;
            public int RndMax;
            /// <summary>
            /// Each read draws a fresh value from cslib.Math.Random(RndMin, RndMax), so two reads
            /// of Num can differ; store the result when one amount must be used in several places.
            /// </summary>
            public int Num
            {
                get
                {
                    return cslib.Math.Random(RndMin, RndMax);
                }
            }
        }

        public class ExchangeParam 
        {
            public int Type;
            public string ToId;
            public int RndMin;
            public int RndMax;
            /// <summary>
            /// Works like RewardParam.Num: every read is a new random draw for the amount of this
            /// exchange entry.
            /// </summary>
            public int Num
            {
                get
                {
                    return cslib.Math.Random(RndMin, RndMax);                                            
                }
            }
            /// <summary>
            /// One reward for every child node of the exchange entry, in document order.
            /// </summary>
            public List<RewardParam> ItemRewards;
        }

        public List<ExchangeParam> itemExchange;

        public class OrgParam 
        {
            public float lineMin = 0f;
            public float lineMax=0f;

            public List<orgQualityParam> ratios = new List<orgQualityParam>();
        }

        /// <summary>
        /// ItemID holds the type attribute of a summoncost child and also serves as its key in
        /// listSummonCost.
        /// </summary>
        public class SummonCost
        {
            public string ItemID;
            public int cost;
        }

        /// <summary>
        /// Each step dereferences its node directly. A missing required element or attribute
        /// therefore throws NullReferenceException, and non-numeric text throws FormatException,
        /// leaving the fields filled only up to that section.
        /// </summary>
        public override void loadData(string data)
        {
            gemQualities = new Dictionary<string, QualityParam>();
            itemExchange = new List<ExchangeParam>();
            var doc = new XmlDocument();
            doc.LoadXml(data);
            var root = doc.DocumentElement;

            // 召唤生命值加速系数
            var speedupNode = root["speedupDepositParam"];
            speedupDepositParam = Convert.ToSingle(speedupNode.Attributes["value"].Value);
            // NOTICE参数		
            var noticeMinStarNode = root["noticeMinStar"];
            noticeMinStar = Convert.ToInt32(noticeMinStarNode.Attributes["value"].Value);
            // 返星配置 
            var backStarNode = root.SelectSingleNode("backStars");
            var backstars = backStarNode.SelectNodes("item");
            foreach (XmlNode backstar in backstars)
            {
                // Dictionary.Add throws on a repeated heroStar, so each star may appear only once;
                // for example heroStar=5 back=2 stores backStar[5]=2.
                backStar.Add(Convert.ToInt32(backstar.Attributes["heroStar"].Value), Convert.ToInt32(backstar.Attributes["back"].Value));
            }
            // 英雄星级 & 宝物材料id 配置
            var starsMaterialNode = root.SelectSingleNode("StarsMaterial");
            var star_materials = starsMaterialNode.SelectNodes("item");
            foreach (XmlNode starMaterialItem in star_materials)
            {
                starsMaterial.Add(Convert.ToInt32(starMaterialItem.Attributes["Star"].Value), starMaterialItem.Attributes["MaterialID"].Value);
            }
            // 星级 - 升级需求经验 
            var expsNode = root["exps"];
            XmlNodeList expnodelist = expsNode.SelectNodes("item");
            int quality, exp;
            foreach (XmlNode expnodeitem in expnodelist)
            {
                // Unlike the sections above, these values come from the text of child elements,
                // not from attributes.
                quality = Convert.ToInt32(expnodeitem.SelectSingleNode("quality").InnerText);
                exp = Convert.ToInt32(expnodeitem.SelectSingleNode("exp").InnerText);
                starExp.Add(quality, exp);
            }

            // 各颜色名宝参数
            var gemNode = root["gem"];
            // Walks all child nodes but keeps only elements, which skips comments and text. The
            // element name becomes the key, and a repeated name overwrites the earlier entry
            // because the indexer is used instead of Add.
            for (var i = gemNode.FirstChild; i != null; i = i.NextSibling)
            {
                if (i.NodeType == XmlNodeType.Element)
                {
                    var param = new QualityParam();
                    param.Bp1 = Convert.ToSingle(i.Attributes["bp1"].Value);
                    param.Bp2 = Convert.ToSingle(i.Attributes["bp2"].Value);
                    param.Bp3 = Convert.ToSingle(i.Attributes["bp3"].Value);
                    gemQualities[i.Name] = param;
                }
            }

            // 编队系数
            frontOrg = Convert.ToInt32(root.SelectSingleNode("frontOrg").InnerText);

            // 各编队参数
            var orgParamsNode = root.SelectSingleNode("orgParams");
            // orgParams is optional; when it is absent the list keeps whatever it already held.
            if (orgParamsNode != null)
            {
                var orgParamNodes = orgParamsNode.SelectNodes("orgParam");
                foreach (XmlNode orgParamNode in orgParamNodes)
                {
                    OrgParam param = new OrgParam();
                    param.lineMin = Convert.ToSingle(orgParamNode.SelectSingleNode("lineMin").InnerText);
                    param.lineMax = Convert.ToSingle(orgParamNode.SelectSingleNode("lineMax").InnerText);
                    // Ratios keep the document order of the param children; an orgParam without
                    // any param children gets an empty list.
                    var qualityParamNodes = orgParamNode.SelectNodes("param");
                    foreach (XmlNode qualityParamNode in qualityParamNodes)
                    {
                        var qualityParam = new orgQualityParam();
                        qualityParam.line = Convert.ToSingle(qualityParamNode.Attributes["line"].Value);
                        qualityParam.ratio = Convert.ToSingle(qualityParamNode.Attributes["ratio"].Value);
                        param.ratios.Add(qualityParam);
                    }
                    orgParams.Add(param);
                }
            }

            // 幸运值
            var luckNode = root.SelectSingleNode("lucks");

            // Optional section: without it luckBase keeps its default and luckParams gains no
            // entries.
            if (luckNode != null)
            {
                // For an attribute node, InnerText returns the attribute's value.
                luckBase = Convert.ToInt32(luckNode.Attributes["base"].InnerText);

                var luckNodes = luckNode.SelectNodes("luck");
                foreach (XmlNode n in luckNodes)
                {
                    string kind = n.SelectSingleNode("material").InnerText;
                    var luckParam = new Dictionary<int, int>();

                    var qualitysNode = n.SelectSingleNode("qualitys");
                    var qualityNodes = qualitysNode.SelectNodes("quality");
                    foreach (XmlNode n2 in qualityNodes)
                    {
                        luckParam.Add(Convert.ToInt32(n2.Attributes["id"].InnerText), Convert.ToInt32(n2.Attributes["num"].InnerText));
                    }

                    // A material text that is repeated throws here, because Add refuses duplicate
                    // keys.
                    luckParams.Add(kind, luckParam);
                }
            }

            // 奖励
            var exchange = root["exchange"];
            for (var node = exchange.FirstChild; node != null; node = node.NextSibling)
            {
                // Only element children of exchange become ExchangeParam entries, and the children
                // of each one become its rewards.
                if (node.NodeType == XmlNodeType.Element)
                {
                    var ep = new ExchangeParam();
                    ep.ItemRewards = new List<RewardParam>();
                    foreach (XmlNode subitem in node.ChildNodes)
                    {
                        var rewardParam = new RewardParam();
                        // The integer is cast without a range check; a value such as 5 still
                        // casts, producing a RewardType with no named member.
                        rewardParam.Type = (RewardType)Convert.ToInt32(subitem.Attributes["type"].Value);
                        rewardParam.ItemId = subitem.Attributes["item"].Value;
                        rewardParam.RndMin = Convert.ToInt32(subitem.Attributes["min"].Value);
                        rewardParam.RndMax = Convert.ToInt32(subitem.Attributes["max"].Value);
                        ep.ItemRewards.Add(rewardParam);
                    }

                    ep.Type = Convert.ToInt32(node.Attributes["type"].Value);
                    ep.ToId = node.Attributes["to_id"].Value;
                    ep.RndMin = Convert.ToInt32(node.Attributes["min"].Value);
                    ep.RndMax = Convert.ToInt32(node.Attributes["max"].Value);

                    itemExchange.Add(ep);
                }
            }

            // 召唤时进行的英雄星级判定值
            var starCount = root["GetHavedHeroStarCount"];
            GetHavedHeroStarCount = Convert.ToInt32(starCount.Attributes["value"].Value);
            // 召唤时转生的英雄品质判定值
            var colorCount = root["SummonOrangeColorCount"];
            SummonOrangeColorCount = Convert.ToInt32(colorCount.Attributes["value"].Value);

            // 召唤消耗配置
            var SummonCostNode = root["summoncost"];
            // Every child of summoncost is read and keyed by its type attribute; a repeated type
            // throws from Add.
            foreach (XmlNode SummonCostItem in SummonCostNode.ChildNodes)
            {
                var summoncost = new SummonCost();
                summoncost.ItemID = SummonCostItem.Attributes["type"].Value;
                summoncost.cost = Convert.ToInt32(SummonCostItem.Attributes["cost"].Value);
                listSummonCost.Add(summoncost.ItemID, summoncost);
            }
        }
    }
}
