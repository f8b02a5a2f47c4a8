/*
 * Parses one thirteen-column row into a named entry with a description, the prestige level,
 * prosperity, loyalty and level it requires, integer amounts of money, food, wood, soldiers and
 * heroes, a land count, and a trailing ExcelID string.
 */
using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    public class CenterData : ExcelItem
    {
        #region Property define

        public string name { get; private set; }
        public string description { get; private set; }
        public int prestigeLevelNeed { get; private set; }
        public int prosperityNeed { get; private set; }
        public int loyaltyNeed { get; private set; }
        public int levelNeed { get; private set; }
        public int money { get; private set; }
        public int food { get; private set; }
        public int wood { get; private set; }
        public int soldier { get; private set; }
        public int hero { get; private set; }
        public int landNum { get; private set; }
        public string ExcelID { get; private set; }

        #endregion

        #region ExcelItem Member

        public override bool FillData(Queue<string> data)
        {
            // A row with a different column count is rejected before any read, which leaves all
            // properties at their defaults.
            if (data.Count != 13)
            {
                return false;
            }

            name = data.Dequeue();
            description = data.Dequeue();
            // The ten numeric columns go through Convert.ToInt32, so a blank or decimal cell
            // throws FormatException partway through the row.
            prestigeLevelNeed = Convert.ToInt32(data.Dequeue());
            prosperityNeed = Convert.ToInt32(data.Dequeue());
            loyaltyNeed = Convert.ToInt32(data.Dequeue());
            levelNeed = Convert.ToInt32(data.Dequeue());
            money = Convert.ToInt32(data.Dequeue());
            food = Convert.ToInt32(data.Dequeue());
            wood = Convert.ToInt32(data.Dequeue());
            soldier = Convert.ToInt32(data.Dequeue());
            hero = Convert.ToInt32(data.Dequeue());
            landNum = Convert.ToInt32(data.Dequeue());
            // Stored as text, exactly as the cell holds it.
            this.ExcelID = data.Dequeue();

            return true;
        }

        #endregion
    }
}
