/*
 * Models mission progress as a three-level hierarchy: a faction holds groups, a group holds
 * missions, and each level reaches the owning account through its parent. Constructors register
 * each group with its faction and each mission with its group, then look up their table records by
 * id. Setting a mission's rank refreshes the faction's tree. Mission.Refresh works out the
 * mission's state from its rank, the owner's level, its predecessors and any required hero. It
 * then pushes the result upward: the state is ORed into the group and then the faction, and the
 * level is lowered by taking minimums.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;

namespace elnovik
{
    public class Mission
    {
        /// <summary>
        /// Matches the three low rank bits counted by CalcRankStar, so only a rank with bits 0 to 2
        /// all set is full.
        /// </summary>
        public const int FullStar = 3;
        
        public enum State
        {
            Locked = 0,
            Active = 1,
            Finished = 2,
        };

        public List<Mission> prevMissions
        {
            get;
            private set;
        }
        public List<Mission> nextMissions
        {
            get;
            private set;
        }
        public MissionGroup group
        {
            get;
            private set;
        }
        public Account owner
        {
            get { return this.group.owner; }
        }

        public string id
        {
            get;
            private set;
        }
        public excel.Mission record
        {
            get;
            private set;
        }
        
        public State state;
        
        private int _rank;
        public int rank
        {
            get { return this._rank; }
            // Rank only grows, so a lower value is ignored, but every assignment still refreshes
            // the whole tree.
            set
            {
                if (value > this._rank)
                    this._rank = value;
                this.group.faction.tree.Refresh();
            }
        }
        public int RankStar
        {
            get { return CalcRankStar(this.rank); }
        }
        public bool IsFullStar
        {
            get { return this.RankStar == FullStar; }
        }


        public Mission(MissionGroup _group, string _id)
        {
            this.id = _id;
            // The mission registers itself in its group before the record lookup, keyed by id.
            this.group = _group; this.group.AddMission(this);

            this.record = excel._ExcelSet.Instance.mission.Items[_id];

            this.prevMissions = new List<Mission>();
            this.nextMissions = new List<Mission>();
        }

        /// <summary>
        /// Counts the set bits among the three lowest bits of the rank, one star per bit; for
        /// example rank 5 (binary 101) gives 2 stars, and rank 8 gives 0 because bit 3 is not
        /// checked.
        /// </summary>
        public static int CalcRankStar(int _rank)
        {
            int v = 0;
            for (int i = 0; i < 3; ++i)
            {
                if ((_rank & (1 << i)) > 0)
                    ++v;
            }
            return v;
        }

        public void Refresh()
        {
            // All three checks run before the finish test, because Finished takes priority over
            // any lock below; a mission with a qualifying rank stays Finished even if the level,
            // order or hero check now fails.
            var levelOk = this.CheckLevel();
            var orderOk = this.CheckOrder();
            var heroOk = this.CheckHero();
            
            if (this.CheckFinish())
            {
                this.state = State.Finished;
            }
            else if (!levelOk || !orderOk || !heroOk)
            {
                this.state = State.Locked;
            }
            else
            {
                this.state = State.Active;
            }

            // The group accumulates its missions' states by bitwise OR, and the group's setter
            // passes the same OR on to the faction; the group level becomes the smaller of its
            // current value and this mission's required level.
            this.group.state |= this.state;
            this.group.level = System.Math.Min(this.group.level, this.record.level);
        }

        private bool CheckFinish()
        {
            excel.Mission.CompleteFactor factor = this.record.completeFactor;
            // For March missions only a rank of exactly 2 counts as finished, so rank 3 does not;
            // every other factor finishes on any positive rank.
            switch (factor)
            {
                case excel.Mission.CompleteFactor.March:
                    return (this.rank == 2);

                default:
                    return (this.rank > 0);
            }
        }
        private bool CheckLevel()
        {
            return (this.owner.level >= this.record.level);
        }
        /// <summary>
        /// Reads the states the predecessors hold at call time; the mission opens when it has no
        /// predecessors or when at least one of them is Finished, not all of them.
        /// </summary>
        private bool CheckOrder()
        {
            bool result = (this.prevMissions.Count <= 0);
            if (!result)
            {
                foreach (Mission m in this.prevMissions)
                {
                    if (m.state == State.Finished)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        private bool CheckHero()
        {
            // A blank hero field means no hero is needed; otherwise the owner's heroesClone must
            // contain that key.
            if (!String.IsNullOrEmpty(this.record.hero))
                return this.owner.heroesClone.ContainsKey(this.record.hero);
            else
                return true;
        }
        
        public int FightCount { get; set; }
    }

    public class MissionFaction
    {
        /// <summary>
        /// Each read wraps the live dictionary in a new read-only view, so later additions show
        /// through but callers cannot add groups themselves.
        /// </summary>
        public ReadOnlyDictionary<string, MissionGroup> groups
        {
            get { return new ReadOnlyDictionary<string, MissionGroup>(this._groups); }
        }
        private Dictionary<string, MissionGroup> _groups = new Dictionary<string, MissionGroup>();


        public MissionTree tree
        {
            get;
            private set;
        }
        public Account owner
        {
            get { return this.tree.owner; }
        }

        public string id
        {
            get;
            private set;
        }
        public excel.MissionFaction record
        {
            get;
            private set;
        }


        public virtual int level
        {
            get;
            set;
        }
        public virtual Mission.State state
        {
            get;
            set;
        }

        public MissionFaction(MissionTree _tree, string _id)
        {
            this.tree = _tree;

            this.id = _id;
            this.record = excel._ExcelSet.Instance.missionFaction.Items[_id];
        }

        internal void AddGroup(MissionGroup group)
        {
            // A group with an id that is already present replaces the earlier entry.
            this._groups[group.id] = group;
        }
    }

    public class MissionGroup
    {
        public ReadOnlyDictionary<string, Mission> missions
        {
            get { return new ReadOnlyDictionary<string, Mission>(this._missions); }
        }
        private Dictionary<string, Mission> _missions = new Dictionary<string, Mission>();


        public MissionFaction faction
        {
            get;
            private set;
        }
        public Account owner
        {
            get { return this.faction.owner; }
        }

        public string id
        {
            get;
            private set;
        }
        public excel.MissionGroup record
        {
            get;
            private set;
        }


        private int _level;
        /// <summary>
        /// Each assignment also lowers the faction level to the smaller of the two values, so
        /// faction level never rises through this path.
        /// </summary>
        public virtual int level
        {
            get { return this._level; }
            set
            {
                this._level = value;
                this.faction.level = System.Math.Min(this.faction.level, this._level);
            }
        }

        private Mission.State _state;
        /// <summary>
        /// Each assignment also ORs the new state into the faction, so bits set there by earlier
        /// groups stay set.
        /// </summary>
        public virtual Mission.State state
        {
            get { return this._state; }
            set
            {
                this._state = value;
                this.faction.state |= this._state;
            }
        }

        public MissionGroup(MissionFaction _faction, string _id)
        {
            this.id = _id;
            // The group registers with its faction before its record is looked up.
            this.faction = _faction; this.faction.AddGroup(this);

            this.record = excel._ExcelSet.Instance.missionGroup.Items[_id];
        }

        internal void AddMission(Mission mission)
        {
            // A mission with an id that is already present replaces the earlier entry.
            this._missions[mission.id] = mission;
        }
    }
}
