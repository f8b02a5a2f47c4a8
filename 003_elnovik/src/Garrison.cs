/*
 * Models one army owned by an Account and identified by an integer key. It has six fixed slots
 * (Group), and each slot holds a soldier count and a hero ID. A slot resolves its hero lazily
 * through the owning account's FindHero. masterPos marks the leader slot. RevisionLeader moves
 * that mark to the first occupied slot when the leader slot is empty, and CalcExpAlloc uses it to
 * give the leader a separate share of experience. Cloning rebuilds every slot against the copy, so
 * each copy looks its heroes up again through the same account.
 */
using cslib;
using elnovik.excel;
using System;
namespace elnovik
{
    public class Garrison : ICloneable
    {
        /// <summary>
        /// Sets the size of the groups array and the bound of every loop, and gives the valid range
        /// 0..5 for masterPos.
        /// </summary>
        public const int maxHeroNum = 6;
        /// <summary>
        /// 所拥有的部队
        /// </summary>
        public Group[] groups;

        private int _masterPos;
        /// <summary>
        /// 主将
        /// </summary>
        public int masterPos
        {
            get
            {
                return _masterPos;
            }
            set
            {
                // Values out of range are ignored silently, so setting 6 or -1 keeps the previous
                // leader slot, which starts at 0.
                if (value >= 0 && value < maxHeroNum)
                    _masterPos = value;
            }
        }

        /// <summary>
        /// 统帅
        /// </summary>
        public Garrison.Group leaderGroup
        {
            get
            {
                return groups[masterPos];
            }
        }

        /// <summary>
        /// 自由士兵
        /// </summary>
        public int freeSoldier { get; set; }

        /// <summary>
        /// 领队英雄在队伍里的兵
        /// </summary>
        public int groupSoldier
        {
            get
            {
                // Sums all six slots, including slots that have no hero.
                int total = 0;
                for (int i = 0; i < maxHeroNum; i++)
                    total += groups[i].soldier;
                return total;
            }
        }

        /// <summary>
        /// 总数
        /// </summary>
        public int soldier { get { return groupSoldier + freeSoldier; } }

        /// <summary>
        /// 上场英雄数量
        /// </summary>
        public int heroNum
        {
            get
            {
                int num = 0;
                for (int i = 0; i < maxHeroNum; i++)
                    if (groups[i].hero != null)
                        num++;
                return num;
            }
        }

        /// <summary>
        /// 军队持有者
        /// </summary>
        public Account owner { get; private set; }
        /// <summary>
        /// 军队钥匙
        /// </summary>
        public int key { get; private set; }

        public Garrison(Account _owner, int _key)
        {
            owner = _owner;
            key = _key;
            // Every slot is filled here, so groups[i] is never null after construction and each
            // slot's position starts equal to its index.
            groups = new Group[maxHeroNum];
            for (int i = 0; i < maxHeroNum; i++)
                groups[i] = new Group(this, i);
        }

        /// <summary>
        /// Compares hero instances by reference and returns -1 when there is no match. Passing null
        /// returns the first slot whose hero reads as null: an empty slot, or one whose ID does not
        /// resolve.
        /// </summary>
        public int HeroPos(Hero hero)
        {
            for (int i = 0; i < maxHeroNum; i++)
            {
                if (groups[i].hero == hero) return i;
            }
            return -1;
        }

        public object Clone()
        {
            // MemberwiseClone already copies owner, key, freeSoldier and the leader index. Without
            // the next steps, groups would remain a shared array, so it is replaced with new
            // Groups that point back to the clone.
            Garrison clone = MemberwiseClone() as Garrison;
            clone.freeSoldier = freeSoldier;
            clone.masterPos = masterPos;
            clone.groups = new Group[maxHeroNum];
            for (int i = 0; i < maxHeroNum; i++)
                clone.groups[i] = new Group(clone, groups[i]);
            return clone;
        }

        public Garrison Clone(int _key)
        {
            // Makes the same deep copy as Clone(), then gives it a different key.
            var clone = Clone() as Garrison;
            clone.key = _key;
            return clone;
        }

        /// <summary>
        /// Returns true if the leader slot has a hero, or after moving masterPos to the lowest
        /// occupied slot. Returns false and leaves masterPos unchanged when every slot is empty.
        /// </summary>
        public virtual bool RevisionLeader()
        {
            if (leaderGroup.hero == null)
            {
                for (int i = 0; i < maxHeroNum; i++)
                {
                    if (groups[i].hero != null)
                    {
                        masterPos = i;
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// values needs at least six entries, because indices 0..5 are written. For example, with
        /// exp 100, starLevel 3 and leader coefficients 0.1 and 0.5, the leader gets
        /// (int)(100*(0.3+0.5)) = 80. The cast truncates toward zero.
        /// </summary>
        public void CalcExpAlloc(int[] values, int exp, int starLevel, Stage stageInfo)
        {
            for (int i = 0; i < values.Length; i++)
                values[i] = 0;
            var master = _ExcelSet.Instance.calcParam.Items["HeroExpAllocLeader"];
            var normal = _ExcelSet.Instance.calcParam.Items["HeroExpAlloc"];
            values[masterPos] = (int)(exp * (starLevel * master[0] + master[1]));
            // Only Melee and All stages give the other slots a share, and they give one to every
            // non-leader slot, occupied or not. Every other stage type leaves those slots at 0.
            switch (stageInfo.type)
            {
                case StageType.Melee:
                case StageType.All:
                    for (int i = 0; i < maxHeroNum; i++)
                        if (i != masterPos)
                            values[i] = (int)(exp * (starLevel * normal[0] + normal[1]));
                    break;
            }
        }

        public void SwapGroup(int groupA, int groupB)
        {
            // Swaps the slot objects only. Each Group keeps its old position value, and masterPos
            // keeps its index, so the leader becomes whichever group lands at that index.
            var tmp = groups[groupA];
            groups[groupA] = groups[groupB];
            groups[groupB] = tmp;
        }

        /// <summary>
        /// Compares by hero ID. The record's own hero and every listed hero must be present; an
        /// empty heroes list leaves only the self check.
        /// </summary>
        public bool CheckRelation(HeroRelation record)
        {
            if (!ContainsHero(record.self)) return false;
            foreach (string heroID in record.heroes)
            {
                if (!ContainsHero(heroID)) return false;
            }
            return true;
        }

        /// <summary>
        /// A null argument returns true as soon as any slot's hero reads as null.
        /// </summary>
        public bool ContainsHero(Hero hero)
        {
            foreach (Group group in groups)
                if (hero == group.hero)
                    return true;
            return false;
        }
        /// <summary>
        /// String equality compares by value, so a null ID matches any slot that has no hero ID.
        /// </summary>
        public bool ContainsHero(string heroID)
        {
            foreach (Group group in groups)
                if (heroID == group.heroID)
                    return true;
            return false;
        }

        /// <summary>
        /// One slot of the garrison, holding a soldier count, an index and a hero reference that is
        /// resolved on demand.
        /// </summary>
        public class Group
        {
            public int soldier;
            public Garrison owner;
            public int position;
            private string _heroID;
            /// <summary>
            /// 英雄ID
            /// </summary>
            public string heroID
            {
                get
                {
                    return _heroID;
                }
                set
                {
                    _heroID = value;
                    // Clears the cached instance so the next read of hero looks up the new ID.
                    _hero = null;
                }
            }
            private Hero _hero;
            /// <summary>
            /// 英雄实例
            /// </summary>
            public Hero hero
            {
                get
                {
                    // owner.owner is the Account. If the lookup returns null, the lookup runs
                    // again on every read.
                    if (_hero == null && heroID != null)
                        _hero = owner.owner.FindHero(heroID);
                    return _hero;
                }
            }

            public Group(Garrison _owner, int _position)
            {
                owner = _owner;
                position = _position;
            }
            /// <summary>
            /// Copies the ID, soldiers and position into the new garrison. Going through the heroID
            /// setter leaves the cached hero empty, so the copy resolves its own instance.
            /// </summary>
            public Group(Garrison _owner, Group clone)
            {
                owner = _owner;
                this.heroID = clone.heroID;
                this.soldier = clone.soldier;
                this.position = clone.position;
            }
        }
    }
}
