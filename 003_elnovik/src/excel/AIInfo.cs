/*
 * Parses one twelve-column AI row into two sets of ratios, one for the attacking side and one for
 * the defending side.
 */
using System;
using System.Collections.Generic;

namespace elnovik.excel
{
    public class AIInfo : cslib.ExcelItem
    {
        public class Side
        {
            public float stakeRatio { get; internal set; }
            public float perfectRatio { get; internal set; }
            public float greatRatio { get; internal set; }
            public float hitRatio { get; internal set; }
            public float stakeHabit { get; internal set; }
            public float qteRatio { get; internal set; }
        }

        public Side attack { get; private set; }
        public Side defense { get; private set; }
        

        public override bool FillData(Queue<string> data)
        {
            // A row of any other length is rejected before anything is read, so attack and defense
            // stay null on an unfilled item.
            if (data.Count != 12)
            {
                return false;
            }

            attack = new Side();
            // Convert.ToSingle parses with the current culture and throws FormatException on text
            // that is not a number, which leaves the queue partly consumed.
            attack.stakeRatio = Convert.ToSingle(data.Dequeue());
            attack.perfectRatio = Convert.ToSingle(data.Dequeue());
            attack.greatRatio = Convert.ToSingle(data.Dequeue());
            attack.hitRatio = Convert.ToSingle(data.Dequeue());
            attack.stakeHabit = Convert.ToSingle(data.Dequeue());
            attack.qteRatio = Convert.ToSingle(data.Dequeue());

            defense = new Side();
            // The defense columns run stake, hit, perfect, great, habit, qte, so hit comes earlier
            // here than it does in the attack block.
            defense.stakeRatio = Convert.ToSingle(data.Dequeue());
            defense.hitRatio = Convert.ToSingle(data.Dequeue());
            defense.perfectRatio = Convert.ToSingle(data.Dequeue());
            defense.greatRatio = Convert.ToSingle(data.Dequeue());
            defense.stakeHabit = Convert.ToSingle(data.Dequeue());
            defense.qteRatio = Convert.ToSingle(data.Dequeue());

            return true;
        }
    }
}
