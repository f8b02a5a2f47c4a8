using System.Collections.Generic;
using elnovik;
using cslib;
using elnovik.excel;

/// <summary>
/// Builds readable lines from a buff's effects in the buff table.
/// </summary>
public class BuffHelper
{
    static readonly BuffHelper instance = new BuffHelper();
    public static BuffHelper Instance { get { return instance; } }

    /// <summary>
    /// The list is always cleared first, so an unknown buffID leaves it empty. Each effect adds
    /// exactly one line.
    /// </summary>
    public void ParseDescriptions(string buffID, List<string> list)
    {
        list.Clear();
        elnovik.excel.Buff buff;
        if (!_ExcelSet.Instance.buff.Items.TryGetValue(buffID, out buff))
        {
            return;
        }
        foreach (var i in buff.effects)
        {
            Effect effect = i.Value;
            string str = EffectHelper.Instance.GetTypeName(effect.type);
            switch (effect.calc)
            {
                case Effect.Calc.plus:
                    str += " +";
                    str += effect.value.ToString();
                    break;
                case Effect.Calc.multiply:
                    // A multiplier is shown as a percent change. For example, 1.25 gives "+25%"
                    // and 0.8 gives "-20%". Exactly 1 falls to the else branch and shows "-0%".
                    // Calc types other than plus and multiply show only the type name.
                    if (effect.value > 1)
                    {
                        str += " +";
                        str += Math.RoundInt((effect.value - 1) * 100);
                        str += "%";
                    }
                    else
                    {
                        str += " -";
                        str += Math.RoundInt((1 - effect.value) * 100);
                        str += "%";
                    }
                    break;
            }
            list.Add(str);
        }
    }
}
