using System.Collections.Generic;

namespace elnovik
{
    /// <summary>
    /// A hero's buffs. Each change raises an event, and the hero recomputes its effects on it.
    /// </summary>
    public class BuffSet
    {
        public delegate void ChangeEventHandler(BuffSet buffSet, Buff buff, bool add);
        public delegate void ClearEventHandler(BuffSet buffSet);

        /// <summary>Raised after a buff was added (add true) or has run out (add false).</summary>
        public event ChangeEventHandler changeEvent = null;
        /// <summary>Raised after every buff was removed at once.</summary>
        public event ClearEventHandler clearEvent = null;

        /// <summary>英雄</summary>
        public Hero owner { get; private set; }

        private List<Buff> _buffs = new List<Buff>();
        /// <summary>
        /// The buffs in the order they were added, as a read-only view of the set.
        /// </summary>
        public IEnumerable<Buff> buffs
        {
            get { return _buffs.AsReadOnly(); }
        }

        public BuffSet(Hero _owner)
        {
            owner = _owner;
        }

        /// <summary>
        /// Adds a buff that lasts buffTime bouts (-1: never runs out). Adding the same ID again
        /// adds a second buff, so the effects stack.
        /// </summary>
        public Buff Add(string buffId, int buffTime)
        {
            Buff buff = new Buff(buffId, buffTime);
            _buffs.Add(buff);
            if (null != changeEvent)
                changeEvent(this, buff, true);
            return buff;
        }

        /// <summary>
        /// Returns false, and raises nothing, when the buff is not in the set.
        /// </summary>
        public bool Remove(Buff buff)
        {
            if (!_buffs.Remove(buff))
                return false;
            if (null != changeEvent)
                changeEvent(this, buff, false);
            return true;
        }

        /// <summary>
        /// One bout has passed: each buff that is not permanent loses a bout, and those left with
        /// none are removed. A buff added with a time of 0 thus lasts until the next tick.
        /// </summary>
        public void Tick()
        {
            List<Buff> expired = null;
            foreach (Buff buff in _buffs)
            {
                if (buff.permanent)
                    continue;
                if (buff.time > 0)
                    buff.time--;
                if (buff.time <= 0)
                {
                    if (expired == null)
                        expired = new List<Buff>();
                    expired.Add(buff);
                }
            }
            if (expired != null)
                foreach (Buff buff in expired)
                    Remove(buff);
        }

        /// <summary>
        /// Removes every buff, permanent ones included. Nothing is raised for an empty set.
        /// </summary>
        public void Clear()
        {
            if (_buffs.Count == 0)
                return;
            _buffs.Clear();
            if (null != clearEvent)
                clearEvent(this);
        }
    }
}
