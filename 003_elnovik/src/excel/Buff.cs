/*
 * Parses a twelve-column buff row into an icon name and a set of stat effects keyed by
 * Effect.Type. Each of the eleven effect cells goes through NullOrData and then Parse. Only cells
 * that Parse accepts produce an Effect, so the map holds just the stats the row changes. The cells
 * are read in a fixed order: strength, wits, command, power, life, lead, stunt, attack, defense,
 * damageBad, damageGood.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using cslib;

namespace elnovik.excel
{
    public class Buff : ExcelItem
    {
        public Dictionary<Effect.Type, Effect> _effects;
        public ReadOnlyDictionary<Effect.Type, Effect> effects
        {
            // Each read wraps the live _effects map in a new read-only view instead of copying it,
            // so later changes to _effects show through.
            get { return new ReadOnlyDictionary<Effect.Type, Effect>(_effects); }
        }
        public string icon { get; private set; }

        #region ExcelItem Member

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 12)
            {
                return false;
            }

            // A fresh map is made on each call, so a repeat FillData replaces the earlier effects
            // instead of merging with them.
            _effects = new Dictionary<Effect.Type, Effect>();
            icon = NullOrData(data.Dequeue());

            float value;
            Effect.Calc calc;

            //strength
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.strength] = new Effect(Effect.Type.strength, calc, value);

            //wit
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.wits] = new Effect(Effect.Type.wits, calc, value);

            //command
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.command] = new Effect(Effect.Type.command, calc, value);

            //power
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.power] = new Effect(Effect.Type.power, calc, value);

            //life
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.life] = new Effect(Effect.Type.life, calc, value);
            
            //lead
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.lead] = new Effect(Effect.Type.lead, calc, value);

            //stunt
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.stunt] = new Effect(Effect.Type.stunt, calc, value);

            //attack
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.attack] = new Effect(Effect.Type.attack, calc, value);

            //defense
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.defense] = new Effect(Effect.Type.defense, calc, value);

            //damageBad
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.damageBad] = new Effect(Effect.Type.damageBad, calc, value);

            //damageGood
            if (Parse(NullOrData(data.Dequeue()), out value, out calc))
                _effects[Effect.Type.damageGood] = new Effect(Effect.Type.damageGood, calc, value);

            return true;
        }

        /*  RULE
         *  FORMAT :   > (+|-|x)value, anything else is ignored
         *  EXAMPLE:   > +20 => +20
         *             > -20 => -20
         *             > x1.2 => x1.2
         */
        bool Parse(string text, out float value, out Effect.Calc calc)
        {
            // The text needs a prefix character plus at least one more character. Null, empty or
            // one-character cells fall through to the false result.
            if (text != null && text.Length > 1)
            {
                // The rest of the text is converted before the prefix is examined. A cell such as
                // a5 is therefore ignored, but one whose tail is not a number throws
                // FormatException, whatever its prefix.
                float buffer = Convert.ToSingle(text.Substring(1));

                switch (text[0])
                {
                    case '+':
                        calc = Effect.Calc.plus;
                        value = buffer;
                        return value != 0;
                    case '-':
                        // A minus is stored as plus with the negated value, so -20 becomes plus
                        // -20 and consumers only ever add in this case.
                        calc = Effect.Calc.plus;
                        value = -buffer;
                        return value != 0;
                    case 'x':
                        calc = Effect.Calc.multiply;
                        value = buffer;
                        // Multiply entries are kept whatever the value, so x1 and x0 both produce
                        // an Effect, unlike +0 or -0.
                        return true;
                }
            }
            calc = Effect.Calc.plus;
            value = 0;
            return false;
        }

        #endregion
    }
}
