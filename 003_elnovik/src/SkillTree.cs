/*
 * Tracks a hero's skills: default attack and defense skills, three branch skills, and a main skill
 * whose level comes from the branch contents and the hero's star grade. Branch and Slot write into
 * their own arrays and then call back into the owning tree. A branch write recomputes the main
 * state and main skill, then raises skillChangedEvent. A slot write raises slotChangedEvent only
 * when the flag changes. Every skill is built through the virtual NewSkill, and a change of main
 * skill id raises skillChangedEvent at position mainPos.
 */
using elnovik.excel;
using elnovik.xml;

namespace elnovik
{
    public class SkillTree // –叢ぎ–ﾕ
    {
        /// <summary>
        /// 上覺熱喺疆濠萏币团讲赚
        /// </summary>
        public delegate void SkillChangedEvent(SkillTree tree, int index, Skill oldSkill);
        /// <summary>
        /// 上覺熱喺詡濠降团讲赚
        /// </summary>
        public delegate void SlotChangedEvent(SkillTree tree, int index, Slot.Flag oldFlag);


        /// <summary>
        /// Levels are ordered from locked to level_2, and RefreshMainState picks the highest one
        /// whose condition holds.
        /// </summary>
        public enum MainState
        {
            locked,
            level_0,
            level_1,
            level_2,
        }


        /// <summary>
        /// 疆濠萏币团讲赚
        /// </summary>
        public event SkillChangedEvent skillChangedEvent;
        /// <summary>
        /// 詡濠降团讲赚
        /// </summary>
        public event SlotChangedEvent slotChangedEvent;

        // ****************************************
        // 擅芯
        // ****************************************

        /// <summary>
        /// 普濠
        /// </summary>
        public const int mainPos = 3;
        /// <summary>
        /// 山濠
        /// </summary>
        public const int attackPos = 4;
        /// <summary>
        /// 齡濠
        /// </summary>
        public const int defensePos = 5;
        /// <summary>
        /// 野年
        /// </summary>
        public const int maxNum = 6;

        /// <summary>
        /// Branch slots synced per hero, one flag and one skill each.
        /// </summary>
        public const int MaxSlotCount = 3;

        /// <summary>
        /// Keys of the skill sync message, after those of S2CSkill: Slot + i holds the flag of
        /// slot i and Branch + i its skill id.
        /// </summary>
        public enum SyncKey : byte
        {
            /// <summary>
            /// Slot keys are 3, 4 and 5 and Branch keys are 6, 7 and 8, so the flag of slot 1 goes
            /// under key 4 and its skill id under key 7.
            /// </summary>
            Slot = 3,
            Branch = Slot + MaxSlotCount,
        }

        // ****************************************
        // 芯鈔
        // ****************************************

        /// <summary>
        /// 山濠
        /// </summary>
        public Skill attack { get; private set; }
        /// <summary>
        /// 齡濠
        /// </summary>
        public Skill defense { get; private set; }
        /// <summary>
        /// 普濠
        /// </summary>
        public Skill main { get; private set; }
        /// <summary>
        /// 俾匆詡濠
        /// </summary>
        public Branch branch { get; private set; }
        /// <summary>
        /// 怠赴褐姙
        /// </summary>
        public Hero owner { get; private set; }
        /// <summary>
        /// 詡濠
        /// </summary>
        public Slot slot { get; private set; }
        /// <summary>
        /// 疆濠鞘哪
        /// </summary>
        public SkillGroup skillGroup { get; private set; }
        /// <summary>
        /// 普濠彊堀
        /// </summary>
        public MainState mainState { get; private set; }

        /// <summary>
        /// 逆怏萩ியரの芥
        /// </summary>
        public System.Collections.Generic.IEnumerable<Skill> skills
        {
            get
            {
                // RefreshMainSkill maps locked to innateSkill_0, so main can be set while locked;
                // this check keeps it out of the list in that state.
                if (mainState != MainState.locked && main != null)
                {
                    yield return main;                    
                }

                // Branch entries are walked from index 2 down to 0 and empty ones are skipped.
                // Attack and defense always come last and are yielded even when null.
                for (var a = 3 - 1; a >= 0; --a)
                {
                    if (branch[a] != null)
                    {
                        yield return branch[a];
                    }
                }

                yield return attack;
                yield return defense;
            }
        }

        public Skill this[int index]
        {
            get
            {
                // Positions 3, 4 and 5 map to main, attack and defense. Any other index goes to
                // the three-entry branch array, so only 0 to 2 are valid there.
                switch (index)
                {
                    case mainPos: return main;
                    case attackPos: return attack;
                    case defensePos: return defense;
                    default: return branch[index];
                }
            }
        }
        public class Branch
        {
            private readonly Skill[] items = new Skill[3];
            private readonly SkillTree owner;

            /// <summary>
            /// 準圷魚
            /// </summary>
            public bool ideal
            {
                get
                {
                    for (var a = 0; a < 3; ++a)
                    {
                        // All three entries must be set and each ID must be listed in the owner's
                        // skill group; a null skillGroup makes this false.
                        if (items[a] == null || owner.skillGroup == null || !owner.skillGroup.skills.Contains(items[a].ID))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// 烹圷魚
            /// </summary>
            public bool full
            {
                get
                {
                    // Only checks that all three entries are set, whatever their group.
                    for (var a = 0; a < 3; ++a)
                    {
                        if (items[a] == null)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            public Skill this[int index]
            {
                get { return items[index]; }
                set
                {
                    var oldSkill = items[index];
                    // The owner is notified on every assignment, even when the same skill is
                    // stored again, so the main skill is rechecked each time.
                    items[index] = value;

                    // 疏示擅奢玲丹
                    owner.OnBranchChanged(index, oldSkill, value);
                }
            }


            public Branch(SkillTree _owner)
            {
                owner = _owner;
            }

            /// <summary>
            /// 椎準逆俳炎疆濠
            /// </summary>        
            /// <returns></returns>
            public Skill Find(string id)
            {
                for (var a = 0; a < 3; ++a)
                {
                    // Returns the first entry, from index 0 up, whose ID matches.
                    if (items[a] != null && items[a].ID == id)
                    {
                        return items[a];
                    }
                }
                return null;
            }

            /// <summary>
            /// 椎準逆俳炎俾闌嶮巣כ疆濠
            /// </summary>
            /// <returns></returns>
            public Skill FindImpact(string id)
            {
                // Looks up the template for id and matches entries by their template's impact
                // value, not by ID, returning the first match from index 0 up.
                var template = _ExcelSet.Instance.skill.Items[id];
                for (var a = 0; a < 3; a++)
                {
                    if (items[a] == null)
                    {
                        continue;
                    }
                    if (items[a].Template.impact == template.impact)
                    {
                        return items[a];
                    }
                }
                return null;
            }
        }

        public class Slot
        {
            public enum Flag
            {
                locked,
                opened,
            }
            private readonly Flag[] slotFlags = new Flag[3];
            private readonly SkillTree owner;

            public Flag this[int index]
            {
                get { return slotFlags[index]; }
                set
                {
                    var oldFlag = slotFlags[index];
                    slotFlags[index] = value;
                    // Unlike Branch, a slot only notifies the tree when the stored flag actually
                    // changes.
                    if (oldFlag != value)
                    {
                        owner.OnSlotChanged(index, oldFlag, value);
                    }
                }
            }

            public Slot(SkillTree _owner)
            {
                owner = _owner;

                // 俾匆跪田椎準
                for (var a = 0; a < 3; ++a)
                {
                    // Every slot starts locked, so the first opening of a slot is seen as a change
                    // and raises an event.
                    slotFlags[a] = Flag.locked;
                }
            }
        }


		public SkillTree(Hero _owner)
        {
            owner = _owner;

            // Attack and defense are built from the global default ids at their fixed positions 4
            // and 5.
            attack = NewSkill(_XmlSet.Instance.battleParam.global.defaultAttackSkill, attackPos);
            defense = NewSkill(_XmlSet.Instance.battleParam.global.defaultDefenseSkill, defensePos);
            // Branch and slot must exist before RefreshMain, because the main state reads
            // branch.ideal and branch.full.
            branch = new SkillTree.Branch(this);
            slot = new SkillTree.Slot(this);
            mainState = MainState.locked;

            // The skill group is found from the first skill id of the hero's template. With no
            // template skills, skillGroup stays null, main stays null and the state stays locked.
            if (owner.template.skills.Count > 0)
            {
                // 俾匆疆濠鞘哪
                skillGroup = _ExcelSet.Instance.skillGroup.Find(owner.template.skills[0]);
                // 逆怏旋利普濠
                RefreshMain();
            }
        }

        /// <summary>
        /// 俊矢蕉°嶼疆濠
        /// </summary>
        public virtual Skill NewSkill(string id, int position)
        {
            // Every skill the tree creates goes through this factory, so a subclass can return its
            // own Skill type.
            return new Skill(owner, id, position);
        }

        /// <summary>
        /// 疏示擅奢玲丹
        /// </summary>
        internal void OnSlotChanged(int index, Slot.Flag oldFlag, Slot.Flag newFlag)
        {
            if (slotChangedEvent != null)
            {
                // Handlers get the index and the old flag; the new flag can be read from
                // slot[index].
                slotChangedEvent(this, index, oldFlag);
            }
        }

        /// <summary>
        /// 疏示擅奢玲丹
        /// </summary>
        internal void OnBranchChanged(int index, Skill oldSkill, Skill newSkill)
        {
            // 詹猟普濠
            RefreshMain();

            // RefreshMain has already run, so if the main skill changed, subscribers see the
            // mainPos event before this branch event.
            if (skillChangedEvent != null)
            {
                skillChangedEvent(this, index, oldSkill);
            }
        }

        /// <summary>
        /// 詹猟普濠
        /// </summary>
        public void RefreshMain()
        {
            // The state is computed first because the skill choice depends on it.
            RefreshMainState();
            RefreshMainSkill();
        }

        private void RefreshMainSkill()
        {
            var oldId = main == null ? null : main.ID;
            string newId = null;

            if (skillGroup != null)
            {
                switch (mainState)
                {
                    case MainState.level_0: newId = skillGroup.innateSkill_0; break;
                    case MainState.level_1: newId = skillGroup.innateSkill_1; break;
                    case MainState.level_2: newId = skillGroup.innateSkill_2; break;
                    // Locked falls back to innateSkill_0, so main is still built for a locked tree
                    // that has a skill group.
                    default: newId = skillGroup.innateSkill_0; break; // 俾匆擅崎槌
                }
            }

            // Ids are compared, so a state change whose innate id stays the same creates no new
            // skill and raises no event. For example, going from level_0 to level_1 when
            // innateSkill_0 equals innateSkill_1 leaves main as it is.
            if (oldId == newId)
            {
                return;
            }

            var oldSkill = main;
            // 準圷魚俾灰喉匈檮真輪俾匆null
            main = newId == null ? null : NewSkill(newId, mainPos);
            // 疏示蝕唯
            if (skillChangedEvent != null)
            {
                skillChangedEvent(this, mainPos, oldSkill);
            }
        }

        private void RefreshMainState()
        {
            // Ideal implies full, so it is tested first. Three branch skills with one outside the
            // group give level_1. An empty branch with starGrade at or above WakeStar gives
            // level_0.
            if (branch.ideal)
            {
                mainState = MainState.level_2;
            }
            else if (branch.full)
            {
                mainState = MainState.level_1;
            }
            else if (owner.starGrade >= _XmlSet.Instance.skillParam.innate.WakeStar)
            {
                mainState = MainState.level_0;
            }
            else
            {
                mainState = MainState.locked;
            }
        }
    }
}
