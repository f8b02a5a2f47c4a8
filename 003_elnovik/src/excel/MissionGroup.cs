/*
 * Loads one mission-group row from a queue of exactly 11 cell strings: an integer order, then
 * name, description, hero and seven item or material-group identifiers kept as raw strings. Fields
 * are assigned in queue order, so the column order of the source sheet must match the dequeue
 * sequence; swapping two lines would silently swap their values.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class MissionGroup : ExcelItem
    {
        private int _Order; public int order { get { return _Order; } private set { _Order = value; } }
        private string _Name; public string name { get { return _Name; } private set { _Name = value; } }
        private string _Description; public string description { get { return _Description; } private set { _Description = value; } }
        private string _Hero; public string hero { get { return _Hero; } private set { _Hero = value; } }
        private string _KeyItemID; public string KeyItemID { get { return _KeyItemID; } private set { _KeyItemID = value; } }
        private string _RewardItemID; public string RewardItemID { get { return _RewardItemID; } private set { _RewardItemID = value; } }
        private string _RandomItemID; public string RandomItemID { get { return _RandomItemID; } private set { _RandomItemID = value; } }
        private string _SweepNeedMaterialGroupID; public string SweepNeedMaterialGroupID { get { return _SweepNeedMaterialGroupID; } private set { _SweepNeedMaterialGroupID = value; } }
        private string _SweepGiveMaterialGroupID; public string SweepGiveMaterialGroupID { get { return _SweepGiveMaterialGroupID; } private set { _SweepGiveMaterialGroupID = value; } }
		private string _DepositSweepNeedMaterialGroupID; public string DepositSweepNeedMaterialGroupID { get { return _DepositSweepNeedMaterialGroupID; } private set { _DepositSweepNeedMaterialGroupID = value; } }
		private string _DepositSweepGiveMaterialGroupID; public string DepositSweepGiveMaterialGroupID { get { return _DepositSweepGiveMaterialGroupID; } private set { _DepositSweepGiveMaterialGroupID = value; } }

        public override bool FillData(Queue<string> data)
        {
            // A wrong cell count returns false and leaves the queue and all properties unchanged;
            // with 11 cells every Dequeue below succeeds.
            if (data.Count != 11) return false;
            // Only this cell is converted. Convert.ToInt32 returns 0 for a null string and throws
            // FormatException for non-numeric text, in which case nothing after it is assigned.
            order = Convert.ToInt32(data.Dequeue());
            name = data.Dequeue();
            description = data.Dequeue();
            hero = data.Dequeue();
            // Identifier columns are stored verbatim, including empty strings, with no lookup or
            // validation here.
            KeyItemID = data.Dequeue();
            RewardItemID = data.Dequeue();
            RandomItemID = data.Dequeue();
            SweepNeedMaterialGroupID = data.Dequeue();
            SweepGiveMaterialGroupID = data.Dequeue();
			DepositSweepNeedMaterialGroupID = data.Dequeue();
			DepositSweepGiveMaterialGroupID = data.Dequeue();

			return true;

		}
    }
}
