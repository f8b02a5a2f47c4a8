/*
 * Looks up practice rewards by grade and star. Each PracticeReward row holds an AI value and
 * starNum (11) pack names, read in that order from twelve cells. PracticeRewardTable finds a row
 * by the key "grade" plus grade+1, or by the fixed key "finish", and then picks from that row's
 * packages by star.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// 历练配置类
    /// </summary>
    public class PracticeRewardTable : Excel<PracticeReward>
    {
        public string FindAI(int grade)
        {
            // Grades are zero-based here. Grade 0 looks up row "grade1", and grade 2 looks up
            // "grade3".
            string rankKey = "grade" + (grade + 1);

            if (!this.Items.ContainsKey(rankKey))
                return null;

            PracticeReward rw = this.Items[rankKey];
            return rw.AI;
        }

        /// <summary>
        /// 获取奖励礼包
        /// </summary>
        public string FindPack(int grade, int star)
        {
            string rankKey = "grade" + (grade + 1);

            if (!this.Items.ContainsKey(rankKey))
                return null;

            PracticeReward rw = this.Items[rankKey];
            // After a fill, packages holds exactly 11 entries. So stars 0 to 10 pick an entry, and
            // 11 or more returns null. An entry can itself be null when NullOrData returned null
            // for its cell.
            if (star >= rw.packages.Count)
                return null;

            return rw.packages[star];
        }

        public string FindFinishPack(int star)
        {
            string rankKey = "finish";

            if (!this.Items.ContainsKey(rankKey))
                return null;

            PracticeReward rw = this.Items[rankKey];
            if (star >= rw.packages.Count)
                return null;

            return rw.packages[star];
        }
    }

    /// <summary>
    /// 历练奖励表
    /// </summary>
    public class PracticeReward : ExcelItem
    {
        public const int starNum = 11; // 最大星数

        public string AI { get; private set; }
        private List<string> _packages = new List<string>();
        public ReadOnlyCollection<string> packages
        {
            get
            {
                return _packages.AsReadOnly();
            }
        }

        #region Excel配置数据填充函数 ====================================
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != (1 + starNum))
                return false;

            AI = NullOrData(data.Dequeue());

            // The list is cleared first, so a refill does not append after the old packages. Null
            // cells are kept as entries, so star positions never shift.
            _packages.Clear();
            // 填充礼包
            for (int i = 0; i < starNum; i++)
                _packages.Add(NullOrData(data.Dequeue()));
            return true;
        }
        #endregion
    }
}
