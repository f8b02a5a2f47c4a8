/*
 * Parses a six-cell row: three innate skill IDs kept as separate properties, then up to maxItemNum
 * further skills collected into a list exposed read-only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class SkillGroup : cslib.ExcelItem
    {
        public const int maxItemNum = 3;
        List<string> _skills = new List<string>();
        public ReadOnlyCollection<string> skills
        {
            get
            {
                return _skills.AsReadOnly();
            }
        }
        public string innateSkill_0 { get; private set; }
        public string innateSkill_1 { get; private set; }
        public string innateSkill_2 { get; private set; }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 6) return false;

            innateSkill_0 = NullOrData(data.Dequeue());
            innateSkill_1 = NullOrData(data.Dequeue());
            innateSkill_2 = NullOrData(data.Dequeue());
            // Cleared so a repeated FillData replaces the list rather than appending to it.
            _skills.Clear();
            // All three cells are dequeued even when empty, keeping the count consistent; only
            // non-null ones land in skills.
            for (int i = 0; i < maxItemNum; i++)
            {
                string str = NullOrData(data.Dequeue());
                if (str != null)
                    _skills.Add(str);
            }
            return true;
        }
    }
}
