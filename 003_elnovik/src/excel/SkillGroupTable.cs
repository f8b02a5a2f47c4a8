/*
 * Adds a lookup over the loaded SkillGroup rows that matches on the first innate skill slot.
 */
using cslib;

namespace elnovik.excel
{
    public class SkillGroupTable : Excel<SkillGroup>
    {
        public SkillGroup Find(string innateSkillID)
        {
            foreach (var e in Items)
            {
                var skillGroup = e.Value;
                // Only innateSkill_0 is compared, and the first match in Items order wins.
                if (skillGroup.innateSkill_0 == innateSkillID)
                {
                    return skillGroup;
                }
            }
            return null;
        }
    }
}
