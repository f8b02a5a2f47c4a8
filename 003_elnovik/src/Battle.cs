using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik
{
    /// <summary>
    /// Two troops and the states the battle goes through. A state is registered under the
    /// number of its State.Type, and the battle switches between them as the server or a state
    /// asks.
    /// </summary>
    public class Battle : IDisposable
    {
        #region Enum
        /// <summary>
        /// The battle mode. An empty skill cell maps to none, which a skill reads as "any battle".
        /// </summary>
        public enum Mode
        {
            none = 0,
            challenge,
            melee,
        }

        /// <summary>
        /// When a skill may fire. An empty skill cell maps to 0. The skill table has
        /// labels for the first four; IceCurse and Bout have none.
        /// </summary>
        public enum EventLimit
        {
            start = 0,
            attack,
            defense,
            any,
            IceCurse,
            Bout,
        }

        /// <summary>
        /// Whom a skill acts on. The zero member is what an empty skill cell gives; the
        /// skill table has no label for it: a skill without a troop limit acts on its caster.
        /// </summary>
        public enum TroopLimit
        {
            Self = 0,
            friend,
            opponent,
        }
        #endregion

        /// <summary>
        /// The battle's states, each registered under the number of its State.Type.
        /// </summary>
        protected cslib.StateDriver stateDriver = new cslib.StateDriver();

        /// <summary>
        /// The state the battle is in once the switches asked for are done.
        /// </summary>
        public State finalState
        {
            get { return stateDriver.final as State; }
        }

        public Troop troopA { get; protected set; }
        public Troop troopB { get; protected set; }

        /// <summary>
        /// The current battle mode, from the current state: challenge from Ready to ChallengeFinalized,
        /// melee in Melee and Ending, none otherwise.
        /// </summary>
        public Mode mode
        {
            get
            {
                cslib.State current = stateDriver.current;
                if (current == null)
                    return Mode.none;
                switch ((State.Type)current.key)
                {
                    case State.Type.Ready:
                    case State.Type.Challenge:
                    case State.Type.ChallengeFinalized:
                        return Mode.challenge;
                    case State.Type.Melee:
                    case State.Type.Ending:
                        return Mode.melee;
                    default:
                        return Mode.none;
                }
            }
        }

        /// <summary>
        /// The group under its battle key: 0..5 are troop A's slots, 6..11 troop B's.
        /// </summary>
        public Troop.Group GetGroup(int key)
        {
            if (key < Garrison.maxHeroNum)
                return troopA.groups[key];
            return troopB.groups[key - Garrison.maxHeroNum];
        }

        /// <summary>
        /// Both troops are set: the battle begins with Ready.
        /// </summary>
        public virtual void Start()
        {
            ChangeState(State.Type.Ready);
        }

        /// <summary>
        /// Leaves whatever state is current, at once.
        /// </summary>
        public virtual void End()
        {
            ChangeState(State.Type.None);
            stateDriver.Update(0);
        }

        /// <summary>
        /// Asks for the state of that type; the switch happens on the next Update. Asking for the
        /// state the battle is already headed for changes nothing, so a state that asks for itself
        /// is not left and entered again.
        /// </summary>
        public virtual void ChangeState(State.Type type)
        {
            cslib.State next = stateDriver.Get((int)type);
            if (next != null && next == stateDriver.final)
                return;
            stateDriver.Switch((int)type);
        }

        public virtual void Update(float deltaTime)
        {
            stateDriver.Update(deltaTime);
        }

        /// <summary>
        /// Releases both troops, which unbinds their heroes.
        /// </summary>
        public void Dispose()
        {
            if (troopA != null)
                troopA.Dispose();
            if (troopB != null)
                troopB.Dispose();
            troopA = null;
            troopB = null;
        }

        #region Rules
        /// <summary>
        /// The attacker's soldier type against the target's. The soldierImpact row of the
        /// attacker's SoldierType (keyed by its number, as the fightingInfo rows are) holds one
        /// value per target SoldierType; 1 is even, above 1 the attacker has the better of it.
        /// </summary>
        public static float CalcImpact(Hero attacker, Hero target)
        {
            excel.SoldierImpact row = excel._ExcelSet.Instance.soldierImpact.Items[((int)attacker.soldierTemplate.type).ToString()];
            return row.values[(int)target.soldierTemplate.type];
        }

        /// <summary>
        /// The morale attack factor of troop against opponent: 1 leaves the attack as it is. No table, parameter
        /// or caller gives how morale turns into a factor, so it stays 1 until that rule is known.
        /// </summary>
        public static float CalcMoraleAttackFactor(Troop troop, Troop opponent)
        {
            return 1f;
        }

        /// <summary>
        /// The morale defence factor of troop against opponent: 1 leaves the defense as it is. As for the attack
        /// factor, no rule is known, so it stays 1.
        /// </summary>
        public static float CalcMoraleDefenseFactor(Troop troop, Troop opponent)
        {
            return 1f;
        }
        #endregion

        /// <summary>
        /// 战斗状态
        /// </summary>
        public class State : cslib.State
        {
            /// <summary>
            /// The state numbers the server sends; each is the key the state is registered under.
            /// None and Busy have no state: the battle then only leaves the one it was in.
            /// </summary>
            public enum Type
            {
                None = 0,
                /// <summary>Ready (the chat before the duel)</summary>
                Ready = 1,
                /// <summary>将战</summary>
                Challenge = 2,
                /// <summary>兵战</summary>
                Melee = 3,
                /// <summary>将战结束</summary>
                ChallengeFinalized = 4,
                /// <summary>兵战结束</summary>
                Ending = 5,
                /// <summary>等待服务器</summary>
                Busy = 6,
            }
        }

        /// <summary>
        /// One skill cast, its host and the units it hits.
        /// </summary>
        public class Bout
        {
            public Battle Battle { get; private set; }
            /// <summary>施技者</summary>
            public Unit Host { get; private set; }

            private List<Unit> targets = new List<Unit>();
            /// <summary>The targets, in the order they were added</summary>
            public ReadOnlyCollection<Unit> Targets
            {
                get { return targets.AsReadOnly(); }
            }
            /// <summary>The first target; null while there is none</summary>
            public Unit FirstTarget
            {
                get { return targets.Count > 0 ? targets[0] : null; }
            }

            /// <summary>
            /// A charge: the host makes a plain attack, so it closes in rather than casting.
            /// </summary>
            public bool IsRush
            {
                get { return Host.Skill == Host.Hero.skillTree.attack; }
            }

            public Bout(Battle battle)
            {
                Battle = battle;
            }

            public void SetHost(int pack)
            {
                Host = NewUnit(pack);
            }

            public void AddTarget(int pack)
            {
                targets.Add(NewUnit(pack));
            }

            /// <summary>
            /// Creates a unit from its pack (see Unit); a subclass returns its own unit type.
            /// </summary>
            protected virtual Unit NewUnit(int pack)
            {
                return new Unit(this, pack);
            }

            /// <summary>
            /// Creates the unit of a skill's hero; a subclass returns its own unit type.
            /// </summary>
            protected virtual Unit NewUnit(Skill skill)
            {
                return new Unit(this, skill);
            }

            /// <summary>
            /// Cast: the host's skill and the skills its targets answer with have been used, so
            /// they start cooling down.
            /// </summary>
            public virtual void OnSkillAction()
            {
                Host.Skill.OnAction();
                foreach (Unit target in targets)
                    if (target.Skill != null)
                        target.Skill.OnAction();
            }

            /// <summary>
            /// A group of the battle with the skill it uses in the bout.
            /// </summary>
            public class Unit
            {
                /// <summary>
                /// A pack holds the group's battle key (Battle.GetGroup) above the low byte, and
                /// the skill's slot in the hero's skill tree in the low byte:
                /// pack = globalIndex &lt;&lt; 8 | slot.
                /// </summary>
                public const int packShift = 8;
                public const int packSlotMask = 0xFF;

                public Bout Owner { get; private set; }
                public Troop.Group Group { get; private set; }
                public Troop Troop
                {
                    get { return Group.owner; }
                }
                public Hero Hero { get; private set; }
                public Skill Skill { get; private set; }
                /// <summary>
                /// What the skill shows in the battle's mode when the unit was made; null when the
                /// skill shows nothing there.
                /// </summary>
                public excel.SkillShow SkillShow { get; private set; }
                /// <summary>是施技者</summary>
                public bool IsHost
                {
                    get { return Owner.Host == this; }
                }

                public Unit(Bout bout, Skill skill)
                {
                    Owner = bout;
                    Skill = skill;
                    Hero = skill.Owner;
                    Group = Hero.troopGroup;
                    SkillShow = FindShow();
                }

                public Unit(Bout bout, int pack)
                {
                    Owner = bout;
                    Group = bout.Battle.GetGroup(pack >> packShift);
                    Hero = Group.hero;
                    Skill = Hero.skillTree[pack & packSlotMask];
                    SkillShow = FindShow();
                }

                private excel.SkillShow FindShow()
                {
                    string show;
                    switch (Owner.Battle.mode)
                    {
                        case Mode.challenge:
                            show = Skill.Template.challengeShow;
                            break;
                        case Mode.melee:
                            show = Skill.Template.meleeShow;
                            break;
                        default:
                            show = null;
                            break;
                    }
                    return show == null ? null : excel._ExcelSet.Instance.skillShow.Items[show];
                }
            }
        }
    }
}
