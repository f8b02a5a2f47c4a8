/*
 * Parses a twelve-column row of ten attribute weights and an integer random range. It then turns
 * the positive weights into adjacent sub-ranges of 0 to 1, each as wide as that weight's share of
 * the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using cslib;

namespace elnovik.excel
{
    public class AffairHero : ExcelItem
    {
        public struct InnerRandom
        {
            public float oldValue;
            public float min;
            public float max;
        }

        /// <summary>
        /// Created at field initialisation and only ever added to, so a second FillData on the same
        /// instance throws ArgumentException on the first duplicate key.
        /// </summary>
        public Dictionary<int, float> affairRandom = new Dictionary<int, float>();
        public Dictionary<int, InnerRandom> innerRandom = new Dictionary<int, InnerRandom>();
        public int minRandom;
        public int maxRandom;

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 12)
            {
                return false;
            }

            float value;
            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.strength, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.wits, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.command, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.power, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.leadGood, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.stuntGood, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.leadBad, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.stuntBad, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.life, value);

            value = Convert.ToSingle(data.Dequeue());
            affairRandom.Add((int)AttributeType.nextLv, value);

            this.minRandom = Convert.ToInt32(data.Dequeue());
            this.maxRandom = Convert.ToInt32(data.Dequeue());

            // A lazy query over affairRandom that yields the entries with weight above zero. It is
            // enumerated twice below, once for the sum and once for the loop.
            var chosen = from ar in affairRandom where ar.Value > 0 select ar;
            var sum = chosen.Select(t => t.Value).Sum();

            float start = 0;
            // Ranges follow the dictionary's enumeration order. Example: strength 2, wits 0 and
            // command 6 give a sum of 8, so strength gets 0 to 0.25, command gets 0.25 to 1, and
            // wits gets no entry. With no positive weight, innerRandom stays empty. Float rounding
            // can leave the last max slightly off 1.
            foreach (var c in chosen)
            {
                float valueRatio = c.Value / sum;
                innerRandom.Add(c.Key, new InnerRandom() { oldValue = c.Value, min = start, max = valueRatio + start });
                start += valueRatio;
            }

            return true;
        }
    }
}
