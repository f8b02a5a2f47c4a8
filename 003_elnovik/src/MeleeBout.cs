/*
 * Records one side's strike in a duel. The troop flag and the attacker and defender indexes are
 * packed into a single int, and the defender's soldier count is stored next to it.
 */
namespace elnovik
{
    /// <summary>
    /// 一方决斗一次的记录
    /// </summary>
    public class MeleeBout
    {
        public int indexPack;
        public float defenseSoldierNum;

        public bool isTroopA
        {
            get
            {
                // Any nonzero bit at 16 or above counts as troop A, not only the value 1.
                return !((this.indexPack >> 16) == 0);
            }
        }
        public int attackIndex
        {
            get
            {
                return ((this.indexPack >> 8) & 255);
            }
        }
        public int defenseIndex
        {
            get
            {
                return (this.indexPack & 255);
            }
        }

        public MeleeBout(bool _isTroopA, int _attackIndex, int _defenseIndex, float _defenseSoldierNum)
        {
            int p = (_isTroopA ? 1 : 0);
            // For example, troop A with attacker 3 and defender 5 packs to (1<<16)|(3<<8)|5 =
            // 66309; an index above 255 would overlap the neighbouring field.
            this.indexPack = (p << 16) | (_attackIndex << 8) | _defenseIndex;
            this.defenseSoldierNum = _defenseSoldierNum;
        }
        /// <summary>
        /// Takes an already packed value, so the three getters decode it the same way as one built
        /// by the other constructor.
        /// </summary>
        public MeleeBout(int _indexPack, float _defenseSoldierNum)
        {
            this.indexPack = _indexPack;
            this.defenseSoldierNum = _defenseSoldierNum;
        }
    }
}
