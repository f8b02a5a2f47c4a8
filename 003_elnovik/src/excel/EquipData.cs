/*
 * Turns one fifteen-cell spreadsheet row into an equipment record: a name, a building requirement,
 * nine stat bonuses, then advance, material, level need and a random parameter. FillData reads the
 * queue strictly in column order and stores the bonuses sparsely in _effects, which the effects
 * property exposes read-only. FillData has to run before effects is read, since _effects is only
 * created there.
 */
using cslib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class EquipData : cslib.ExcelItem
    {
        /// <summary>
        /// Holds only the nonzero bonuses; a stat whose cell parsed to 0 has no key.
        /// </summary>
        public Dictionary<Effect.Type, float> _effects;


        public string name { get; private set; }
        public string requireBuilding { get; private set; }
    
        public string advance { get; private set; }

        public string material { get; private set; }
        public int levelNeed { get; private set; }




        public float randomParam { get; private set; }






        public ReadOnlyDictionary<Effect.Type, float> effects
        {
            get
            {
                // Wraps the live dictionary rather than copying it, so later changes to _effects
                // show through.
                return new ReadOnlyDictionary<Effect.Type, float>(_effects);
            }
        }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 15) return false;

            // A fresh dictionary per call keeps bonuses from an earlier row out of this one.
            _effects = new Dictionary<Effect.Type, float>();
            name = data.Dequeue();
            requireBuilding = NullOrData(data.Dequeue());
            // Example: a strength cell of "0" adds no key, while "12.5" maps strength to 12.5.
            var value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.strength] = value;

            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.wits] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.command] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.power] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.life] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.lead] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.stunt] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.attack] = value;
            value = Convert.ToSingle(data.Dequeue());
            if (value != 0) _effects[Effect.Type.defense] = value;

            advance = NullOrData(data.Dequeue());

            material = NullOrData(data.Dequeue());
            levelNeed = Convert.ToInt32(data.Dequeue());
            randomParam = Convert.ToSingle(data.Dequeue());

            return true;
        }
    }
}
