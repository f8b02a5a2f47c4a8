/*
 * Holds ten stage names from one row. FillData needs exactly stageNum cells, clears the old list
 * and appends the cells raw in column order. stages shows them as a read-only view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;

namespace elnovik.excel
{
    public class MissionChallenge : ExcelItem
    {
        public const int stageNum = 10;

        private List<string> _stages = new List<string>();
        public ReadOnlyCollection<string> stages
        {
            get
            {
                return _stages.AsReadOnly();
            }
        }
        public override bool FillData(Queue<string> data)
        {

            if (data.Count != stageNum)
                return false;

            _stages.Clear();
            for (int i = 0; i < stageNum; i++)
                _stages.Add(data.Dequeue());
            return true;
        }
    }
}
