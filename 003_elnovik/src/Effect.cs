namespace elnovik
{
    /// <summary>
    /// One change to a hero's statistic: an amount added to it, or a factor it is multiplied by.
    /// Effects are compared by reference, so two equal effects stay two entries.
    /// </summary>
    public class Effect
    {
        /// <summary>
        /// The statistic an effect changes. The order is the column order of the buff and
        /// equipment tables.
        /// </summary>
        public enum Type
        {
            strength = 0,
            wits,
            command,
            power,
            life,
            lead,
            stunt,
            attack,
            defense,
            damageBad,
            damageGood,
        }

        /// <summary>
        /// The values are fixed: Hero.EffectSet keeps additions in slot 0 and factors in slot 1,
        /// indexed by (int)calc.
        /// </summary>
        public enum Calc
        {
            plus = 0,
            multiply = 1,
        }

        public Type type { get; private set; }
        public Calc calc { get; private set; }
        public float value { get; private set; }

        public Effect(Type _type, Calc _calc, float _value)
        {
            type = _type;
            calc = _calc;
            value = _value;
        }
    }
}
