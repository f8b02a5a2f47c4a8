/*
 * Loads hero relation rows and groups them by the hero each relation belongs to.
 * HeroRelation.FillData reads twelve cells: comment, name, owning hero, a rule word, buff, up to
 * six required hero IDs and an icon. HeroRelationTable.FillData first lets the base table load all
 * rows into Items. It then walks Items and appends each relation to the RecordSet of its self
 * hero, and Retrieve creates these sets on demand. FindRecordSet then gives callers every relation
 * owned by one hero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// 武将关系表
    /// </summary>
    public class HeroRelationTable : Excel<HeroRelation>
    {
        /// <summary>
        /// Holds the relations of one hero. The table appends to _list, while callers see only the
        /// read-only List wrapper, and that wrapper also shows later additions.
        /// </summary>
        public class RecordSet
        {
            public ReadOnlyCollection<HeroRelation> List
            {
                get
                {
                    return _list.AsReadOnly();
                }
            }

            internal List<HeroRelation> _list = new List<HeroRelation>();
        }


        /// <summary>
        /// Returns null, not an empty set, when no row has this hero as self.
        /// </summary>
        public RecordSet FindRecordSet(string heroID)
        {
            RecordSet recordSet;
            if (dict.TryGetValue(heroID, out recordSet))
                return recordSet;
            else
                return null;
        }

        Dictionary<string, RecordSet> dict = new Dictionary<string, RecordSet>();

        /// <summary>
        /// Gets the set for a hero, or creates it. The first lookup for a hero adds an empty set,
        /// so each hero that appears as self gets exactly one set.
        /// </summary>
        RecordSet Retrieve(string heroID)
        {
            RecordSet recordSet;
            if (!dict.TryGetValue(heroID, out recordSet))
            {
                recordSet = new RecordSet();
                dict[heroID] = recordSet;
            }
            return recordSet;
        }

        // 读取实际数据
        protected override bool FillData()
        {
            // 填充基础数据
            bool bRet = base.FillData();

            // The grouping runs even when the base load reports failure, over whatever rows Items
            // holds, and the base result is returned unchanged.
            foreach (KeyValuePair<string, HeroRelation> pair in Items)
            {
                RecordSet recordSet = Retrieve(pair.Value.self);
                recordSet._list.Add(pair.Value);
            }

            return bRet;
        }
    }


    public class HeroRelation : ExcelItem
    {
        public enum Rule
        {
            none = 0,
            battle = 1,
            having = 2
        }

        public string comment
        {
            get;
            private set;
        }

        public string name
        {
            get;
            private set;
        }

        public string self
        {
            get;
            private set;
        }

        public Rule rule
        {
            get;
            private set;
        }

        public string buff
        {
            get;
            private set;
        }

        /// <summary>
        /// 需求武将.
        /// </summary>
        public ReadOnlyCollection<string> heroes
        {
            get
            {
                return _heroes.AsReadOnly();
            }
        }

        public string icon
        {
            get;
            private set;
        }


        //}}AUTO-GEN-EXCEL

        public readonly int maxHeroNum = 6;


       #region 武将解锁需求武将类

        private List<string> _heroes = new List<string>();

        #endregion

        #region Excel配置数据填充函数 =======================================
        public override bool FillData(Queue<string> data)
        {
            // The twelve cells are comment, name, self, rule, buff, the maxHeroNum (6) hero
            // columns and icon. If maxHeroNum changes, this count must change with it.
            if (data.Count != 12)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            comment = NullOrData(data.Dequeue());
            name = NullOrData(data.Dequeue());
            self = NullOrData(data.Dequeue());
            // The rule cell is read raw. "上阵" maps to battle and "拥有" maps to having. Any other
            // text leaves rule unchanged, which is none on a fresh object.
            switch (data.Dequeue())
            {
                case "上阵":
                    rule = Rule.battle;
                    break;
                case "拥有":
                    rule = Rule.having;
                    break;
            }

            buff = NullOrData(data.Dequeue());

            // The list is cleared first, so a refill replaces it. Empty hero cells are skipped: a
            // row with two filled hero columns gives a two-item list. All six columns are still
            // consumed.
            _heroes.Clear();
            for (int i = 0; i < maxHeroNum; i++)
            {
                string heroID = NullOrData(data.Dequeue());
                if (heroID != null)
                    _heroes.Add(heroID);
            }
            icon = NullOrData(data.Dequeue());
            return true;
        }
        #endregion
    }
}
