/*
 * Loads one hero definition from a 41-cell spreadsheet row: identity and text fields, level and
 * star data, nine base stats with their scaling params, troop, weapon, AI and drop references, two
 * skill slots, and exchange data. FillData consumes the queue in fixed column order, so each
 * Dequeue is bound to its position, and inserting or moving a column shifts every later field.
 * Numeric cells go through Convert, so a malformed cell throws instead of making FillData return
 * false. Skills are kept in a private list and published only through a read-only wrapper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class Hero : cslib.ExcelItem
    {
        /// <summary>
        /// Number of skill columns in the row; it sizes both the length check and the skill loop,
        /// so changing it changes the expected column count.
        /// </summary>
        public static readonly int skillNum = 2;
        List<string> _skills = new List<string>();
        public ReadOnlyCollection<string> skills
        {
            get
            {
                // AsReadOnly wraps the list without copying, so callers see its current contents
                // but cannot change them.
                return _skills.AsReadOnly();
            }
        }
        public string faction { get; private set; }
        public int profession { get; private set; }
        public string requireBuilding { get; private set; }
        public string prefab { get; private set; }
        public string name { get; private set; }
        public string title { get; private set; }
        public string chat { get; private set; }
        public int level { get; private set; }
        public int star { get; private set; }
        public int starLimit { get; private set; }
        public int type { get; private set; }
        public int quality { get; private set; }
        public float strength { get; private set; }
        public float wits { get; private set; }
        public float command { get; private set; }
        public float power { get; private set; }
        public float life { get; private set; }
        public float soldierLead { get; private set; }
        public float stunt { get; private set; }
        public float attack { get; private set; }
        public float defense { get; private set; }
        public float lifeParam { get; private set; }
        public float soldierLeadParam { get; private set; }
        public float stuntParam { get; private set; }
        public float attackParam { get; private set; }
        public float defenseParam { get; private set; }
        public float starParamAdvance { get; private set; }
        public string soldierID { get; private set; }
        public string weapon { get; private set; }
        public string stunts { get; private set; }
        public string aiID { get; private set; }
        public string dropMaterial { get; private set; }
        public int affairRandom { get; private set; }
        public int soldierType { get; private set; }
        public string herpUpdate { get; private set; }
        public int starNum { get; private set; }
        public int exchangeNum { get; private set; }
        public string handbookItem { get; private set; }
        public string exchnageItem { get; private set; }
        public int exchangeItemNum { get; private set; }

        public override bool FillData(Queue<string> data)
        {
            // 41 cells: 32 before the skill columns, skillNum skill cells, then 7 after; any other
            // count rejects the row with no field set.
            if (data.Count != 39 + skillNum) return false;

            faction = data.Dequeue();
            profession = Convert.ToInt32(data.Dequeue());
            requireBuilding = NullOrData(data.Dequeue());
            prefab = data.Dequeue();
            name = data.Dequeue();
            title = data.Dequeue();
            chat = data.Dequeue();
            level = Convert.ToInt32(data.Dequeue());
            star = Convert.ToInt32(data.Dequeue());
            starLimit = Convert.ToInt32(data.Dequeue());
            type = Convert.ToInt32(data.Dequeue());
            quality = Convert.ToInt32(data.Dequeue());
            strength = Convert.ToSingle(data.Dequeue());
            wits = Convert.ToSingle(data.Dequeue());
            command = Convert.ToSingle(data.Dequeue());
            power = Convert.ToSingle(data.Dequeue());
            life = Convert.ToSingle(data.Dequeue());
            soldierLead = Convert.ToSingle(data.Dequeue());
            stunt = Convert.ToSingle(data.Dequeue());
            attack = Convert.ToSingle(data.Dequeue());
            defense = Convert.ToSingle(data.Dequeue());
            lifeParam = Convert.ToSingle(data.Dequeue());
            soldierLeadParam = Convert.ToSingle(data.Dequeue());
            stuntParam = Convert.ToSingle(data.Dequeue());
            attackParam = Convert.ToSingle(data.Dequeue());
            defenseParam = Convert.ToSingle(data.Dequeue());
            starParamAdvance = Convert.ToSingle(data.Dequeue());
            soldierID = data.Dequeue();
            // weapon, aiID and dropMaterial pass through NullOrData, unlike soldierID above, so
            // these can hold null.
            weapon = NullOrData(data.Dequeue());
            aiID = NullOrData(data.Dequeue());
            dropMaterial = NullOrData(data.Dequeue());
            affairRandom = Convert.ToInt32(data.Dequeue());

            // Both skill cells are always dequeued so the columns after them stay aligned, but a
            // slot that yields null is not added; two filled slots give skills.Count 2, one empty
            // slot gives 1.
            for (int i = 0; i < skillNum; i++)
            {
                string skill = NullOrData(data.Dequeue());
                if (skill != null)
                    _skills.Add(skill);
            }

            soldierType = Convert.ToInt32(data.Dequeue());
            herpUpdate = NullOrData(data.Dequeue());
            starNum = Convert.ToInt32(data.Dequeue());
            exchangeNum = Convert.ToInt32(data.Dequeue());
            // handbookItem and exchnageItem keep the raw cell text, without NullOrData.
            handbookItem = data.Dequeue();
            exchnageItem = data.Dequeue();
            exchangeItemNum = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
