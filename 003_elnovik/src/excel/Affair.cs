/*
 * Parses one fourteen-column affair row into typed properties: an integer type and star, display
 * texts, material group names, a float random range, a hero property name, and base and random
 * parameters.
 */
using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    public class Affair : ExcelItem
    {
        #region Type define

        /// <summary>
        /// Numbered from 1. The type property keeps the raw int, so it needs a cast to compare with
        /// these values, and numbers outside the range are not rejected.
        /// </summary>
        public enum AffairType
        {
            action = 1,
            food = 2,
            money = 3,
            prestige = 4,
            passing = 5,
            incorrupt = 6,
            ability = 7,
            population = 8,
            knowledge = 9,
            cancel = 10,
        }

        #endregion


        #region Property define

        public int type { get; private set; }
        public int star { get; private set; }
        public string name { get; private set; }
        public string descriptionBefore { get; private set; }
        public string materialGroupUse { get; private set; }
        public string descriptionEnd { get; private set; }
        public string completeImage { get; private set; }
        public string materialGroupBase { get; private set; }
        public float randomMin { get; private set; }
        public float randomMax { get; private set; }
        public string materialGroupRandom { get; private set; }
        public string heroProperty { get; private set; }
        public float paramBase { get; private set; }
        public float paramRandom { get; private set; }

        #endregion

        #region ExcelItem Member

        public override bool FillData(Queue<string> data)
        {
            // The column count is checked before any dequeue, so a short or long row leaves every
            // property unset and the item reports failure.
            if (data.Count != 14)
            {
                return false;
            }

            // Convert.ToInt32 accepts only integer text, so a cell such as 2.5 throws
            // FormatException here.
            type = Convert.ToInt32(data.Dequeue());
            star = Convert.ToInt32(data.Dequeue());
            name = data.Dequeue();
            descriptionBefore = data.Dequeue();
            materialGroupUse = data.Dequeue();
            descriptionEnd = data.Dequeue();
            completeImage = data.Dequeue();
            materialGroupBase = data.Dequeue();
            // Nothing checks that randomMin is at most randomMax; both are stored as read.
            randomMin = Convert.ToSingle(data.Dequeue());
            randomMax = Convert.ToSingle(data.Dequeue());
            materialGroupRandom = data.Dequeue();
            heroProperty = data.Dequeue();
            paramBase = Convert.ToSingle(data.Dequeue());
            paramRandom = Convert.ToSingle(data.Dequeue());

            return true;
        }

        #endregion
    }
}
