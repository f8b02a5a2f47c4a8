using elnovik.excel;

namespace elnovik
{
    public class Skill
    {
        public delegate void CoolingEvent(Skill skill);

        public event CoolingEvent coolingEvent = null;

        private int _coolingTick;//冷却中计数

        private Skill _followSkill;//接续技能

        public string ID { get; private set; }

        public int Position { get; private set; }

        public int Depth { get; private set; }

        public excel.Skill Template { get; private set; } //config
        
        public Hero Owner { get; private set; }

        public bool IsDefault { get { return this == Owner.skillTree.attack || this == Owner.skillTree.defense; } }
        
        public int CoolingTick { get
            {
                return _coolingTick;
            }
            private set
            {
                _coolingTick = value;
                // Listeners are told on every assignment, even when the value does not change.
                if (coolingEvent != null) coolingEvent(this);
            }
        }

        /// <summary>
        /// True once the count has reached the configured cooldown, so the skill is ready; with
        /// cooling 3, three ticks after OnAction are needed.
        /// </summary>
        public bool Cooling { get { return CoolingTick >= Template.cooling; } }

        public Skill FollowSkill { get
            {
                if (Template.followSkill == null) return null;

                // Built once and cached; Owner and Depth are overwritten so the follow-up sits one
                // level deeper.
                if (_followSkill == null)
                {
                    _followSkill = Owner.skillTree.NewSkill(Template.followSkill, Position);
                    _followSkill.Owner = Owner;
                    _followSkill.Depth = this.Depth + 1;
                }
                return _followSkill;
            }
        }
        
        public Skill(Hero owner, string id, int position)
        {
            Owner = owner;
            ID = id;
            Position = position;
            Depth = 0;
            Template = _ExcelSet.Instance.skill.Items[ID];
        }

        private Skill(Hero owner, string id, int position, int depth)
        {
            Owner = owner;
            ID = id;
            Position = position;
            Depth = depth;
            Template = _ExcelSet.Instance.skill.Items[ID];
        }

        public virtual void OnAction() { CoolingTick = 0; }
        /// <summary>
        /// Leaves the skill ready to use at once.
        /// </summary>
        public virtual void Reset() { CoolingTick = Template.cooling; }
        /// <summary>
        /// The count stops at Template.cooling.
        /// </summary>
        public virtual void Tick() { if (CoolingTick < Template.cooling) ++CoolingTick; }
    }
}
