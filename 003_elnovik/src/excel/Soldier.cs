/*
 * Turns one soldier row of 13 cells into typed stats: prefab and name strings, an integer level, a
 * SoldierType code, eight float combat values and a SoldierTypeDetail code. SoldierTable searches
 * loaded rows by the type and level set here, so those two columns identify a soldier for lookups.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using cslib;

namespace elnovik.excel
{
    public class Soldier : ExcelItem
    {
        private string _prefab; public string prefab { get { return _prefab; } private set { _prefab = value; } }
        private string _name; public string name { get { return _name; } private set { _name = value; } }
        private int _level; public int level { get { return _level; } private set { _level = value; } }
        private SoldierType _type; public SoldierType type { get { return _type; } private set { _type = value; } }
        private float _attack; public float attack { get { return _attack; } private set { _attack = value; } }
        private float _defense; public float defense { get { return _defense; } private set { _defense = value; } }
        private float _violent; public float violent { get { return _violent; } private set { _violent = value; } }
        private float _bash; public float bash { get { return _bash; } private set { _bash = value; } }
        private float _sneak; public float sneak { get { return _sneak; } private set { _sneak = value; } }
        private float _beatback; public float beatback { get { return _beatback; } private set { _beatback = value; } }
        private float _hitRatio; public float hitRatio { get { return _hitRatio; } private set { _hitRatio = value; } }
        private float _resist; public float resist { get { return _resist; } private set { _resist = value; } }
        private SoldierTypeDetail _typeDetail; public SoldierTypeDetail typeDetail { get { return _typeDetail; } private set { _typeDetail = value; } }

        public override bool FillData(Queue<string> data)
        {
            // The count check is the only validation; a row with 13 cells but bad numbers throws
            // from Convert instead of returning false.
            if (data.Count != 13) return false;
            prefab = data.Dequeue();
            name = data.Dequeue();
			level = Convert.ToInt32 (data.Dequeue());
			// The integer is cast to the enum without a range check, so an undefined code such as
			// 99 is stored as it is.
			type = (SoldierType)Convert.ToInt32(data.Dequeue());
            // The eight float stats follow in fixed column order and are parsed with the current
            // culture, so how a value like 1.5 is read depends on the decimal separator in effect.
            attack = Convert.ToSingle(data.Dequeue());
            defense = Convert.ToSingle(data.Dequeue());
            violent = Convert.ToSingle(data.Dequeue());
            bash = Convert.ToSingle(data.Dequeue());
            sneak = Convert.ToSingle(data.Dequeue());
            beatback = Convert.ToSingle(data.Dequeue());
            hitRatio = Convert.ToSingle(data.Dequeue());
            resist = Convert.ToSingle(data.Dequeue());
			typeDetail = (SoldierTypeDetail)Convert.ToInt32(data.Dequeue());

            return true;

        }
    }
}
