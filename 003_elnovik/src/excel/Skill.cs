/*
 * Turns one row of a skill spreadsheet, given as a queue of 35 cell strings, into a Skill record
 * whose properties can only be set from inside the class. FillData reads the cells strictly in
 * column order. It hands two six-cell blocks to DumpDamageInfo and two comparison cells to
 * ParseCompareInfo. Text labels in the sheet are mapped to enum values through one static
 * ParamParser that every Skill shares and that is only read after it is built. Cells for which
 * NullOrData returns null fall back to 0 or to the enum member with value 0, while an unknown
 * label makes the dictionary indexer throw KeyNotFoundException.
 */
using cslib;
using System;
using System.Collections.Generic;

namespace elnovik.excel
{
    /// <summary>
    /// 技能机制
    /// </summary>
    public class Skill : ExcelItem
    {
        /// <summary>
        /// 备注
        /// </summary>
        public string comment { get; private set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; private set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string descrition { get; private set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string icon { get; private set; }
        /// <summary>
        /// 挑战展示
        /// </summary>
        public string challengeShow { get; private set; }
        /// <summary>
        /// 兵战展示
        /// </summary>
        public string meleeShow { get; private set; }
        /// <summary>
        /// 战场冲击
        /// </summary>
        public string impact { get; private set; }
        /// <summary>
        /// 冷却回合
        /// </summary>
        public int cooling { get; private set; }
        /// <summary>
        /// 触发概率
        /// </summary>
        public float ratio { get; private set; }
        /// <summary>
        /// 执行模式
        /// </summary>
        public ExecuteMode executeMode { get; private set; }
        /// <summary>
        /// 操作模式
        /// </summary>
        public OperateMode operateMode { get; private set; }
        /// <summary>
        /// 战斗限制
        /// </summary>
        public Battle.Mode battleLimit { get; private set; }
        /// <summary>
        /// 事件限制
        /// </summary>
        public Battle.EventLimit eventLimit { get; private set; }
        /// <summary>
        /// 自身生命限制
        /// </summary>
        public CompareInfo selfLifeCompare { get; private set; }
        /// <summary>
        /// 目标生命限制
        /// </summary>
        public CompareInfo targetLifeCompare { get; private set; }
        /// <summary>
        /// 兵种限制
        /// </summary>
        public Battle.TroopLimit troopLimit { get; private set; }
        /// <summary>
        /// 站位参数
        /// </summary>
        public string posParam { get; private set; }
        /// <summary>
        /// 目标伤害信息
        /// </summary>
        public DamageInfo targetDamageInfo { get; private set; }
        /// <summary>
        /// 自身伤害信息
        /// </summary>
        public DamageInfo selfDamageInfo { get; private set; }
        /// <summary>
        /// 外置伤害参数1
        /// </summary>
        public float outsideDamageParam0 { get; private set; }
        /// <summary>
        /// 外置伤害参数2
        /// </summary>
        public float outsideDamageParam1 { get; private set; }
        /// <summary>
        /// 外置伤害计算公式
        /// </summary>
        public Formula outsideDamageFormula { get; private set; }
        /// <summary>
        /// 固有buff
        /// </summary>
        public string innateBuff { get; private set; }
        /// <summary>
        /// 连带技能
        /// </summary>
        public string followSkill { get; private set; }
        /// <summary>
        /// 战力权重
        /// </summary>
        public float fightingWeight { get; private set; }

        /// <summary>
        /// Returns false without reading any cell when the row does not hold exactly 35 cells.
        /// Otherwise it either returns true or throws on a malformed cell, and in that case the
        /// properties assigned before the failing cell keep their new values.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            // The 35 equals every Dequeue below: 17 cells up to posParam, 6 for each of the two
            // DumpDamageInfo calls, then 6 trailing cells. Adding or removing a column means
            // changing this count and the read order together.
            if (data.Count != 35)
                return false;
            comment = NullOrData(data.Dequeue());
            name = NullOrData(data.Dequeue());
            descrition = NullOrData(data.Dequeue());
            icon = NullOrData(data.Dequeue());
            challengeShow = NullOrData(data.Dequeue());
            meleeShow = NullOrData(data.Dequeue());
            impact = NullOrData(data.Dequeue());
            // cooling and ratio are converted from the raw cell without the null fallback, so
            // these columns must hold numbers; Convert throws FormatException on an empty string
            // and follows the current culture's number format.
            cooling = Convert.ToInt32(data.Dequeue());
            ratio = Convert.ToSingle(data.Dequeue());
            var executeMode = NullOrData(data.Dequeue());
            // A null cell yields the enum member with value 0 (none); any other text must be an
            // exact key of executeModeDict, where the two labels map to replace and append.
            this.executeMode = executeMode == null ? 0 : paramParser.executeModeDict[executeMode];
            var operateMode = NullOrData(data.Dequeue());
            this.operateMode = operateMode == null ? 0 : paramParser.operateDict[operateMode];
            var battleLimit = NullOrData(data.Dequeue());
            this.battleLimit = battleLimit == null ? 0 : paramParser.battleLimitDict[battleLimit];
            var eventLimit = NullOrData(data.Dequeue());
            this.eventLimit = eventLimit == null ? 0 : paramParser.eventLimitDict[eventLimit];
            var selfLifeCompare = NullOrData(data.Dequeue());
            // The CompareInfo is created before parsing, so selfLifeCompare is never null; for an
            // empty cell it holds none and 0.
            this.selfLifeCompare = new CompareInfo();
            ParseCompareInfo(this.selfLifeCompare, selfLifeCompare);
            var targetLifeCompare = NullOrData(data.Dequeue());
            this.targetLifeCompare = new CompareInfo();
            ParseCompareInfo(this.targetLifeCompare, targetLifeCompare);
            var troopLimit = NullOrData(data.Dequeue());
            this.troopLimit = troopLimit == null ? 0 : (Battle.TroopLimit)paramParser.troopLimitDict[troopLimit];
            // posParam is stored exactly as dequeued, without NullOrData, so it does not get the
            // null conversion the other text cells get.
            posParam = data.Dequeue();

            // Columns 18-23 and 24-29 form two identical six-cell blocks, and the target block
            // comes first, so swapping these two calls would swap the target and self records.
            targetDamageInfo = new DamageInfo();
            DumpDamageInfo(targetDamageInfo, data);

            selfDamageInfo = new DamageInfo();
            DumpDamageInfo(selfDamageInfo, data);

            var outsideDamageParam0 = NullOrData(data.Dequeue());
            // An empty parameter cell becomes 0 instead of reaching Convert.ToSingle.
            this.outsideDamageParam0 = outsideDamageParam0 == null ? 0 : Convert.ToSingle(outsideDamageParam0);
            var outsideDamageParam1 = NullOrData(data.Dequeue());
            this.outsideDamageParam1 = outsideDamageParam1 == null ? 0 : Convert.ToSingle(outsideDamageParam1);
            var outsideDamageFormula = NullOrData(data.Dequeue());
            // A null cell gives Formula.none through the 0 cast, and a label missing from
            // formulaDict throws.
            this.outsideDamageFormula = (Formula)(outsideDamageFormula == null ? 0 : paramParser.formulaDict[outsideDamageFormula]);
            innateBuff = NullOrData(data.Dequeue());
            followSkill = NullOrData(data.Dequeue());
            // fightingWeight, the last cell, has no null fallback and must be numeric; after it
            // the queue is empty, because exactly 35 cells were checked.
            fightingWeight = Convert.ToSingle(data.Dequeue());

            return true;
        }

        /// <summary>
        /// Created once with the class and shared by every Skill instance; FillData and its helpers
        /// only read from it.
        /// </summary>
        private static ParamParser paramParser = new ParamParser();

        /// <summary>
        /// Holds the label-to-enum tables used by the parsing methods. Each key must match the
        /// sheet's text exactly, since these dictionaries use the default case-sensitive ordinal
        /// string comparison.
        /// </summary>
        private class ParamParser
        {
            public Dictionary<string, ExecuteMode> executeModeDict = new Dictionary<string, ExecuteMode>();
            public Dictionary<string, Battle.Mode> battleLimitDict = new Dictionary<string, Battle.Mode>();
            public Dictionary<string, Battle.EventLimit> eventLimitDict = new Dictionary<string, Battle.EventLimit>();
            public Dictionary<string, Battle.TroopLimit> troopLimitDict = new Dictionary<string, Battle.TroopLimit>();

            public Dictionary<string, DamageType> damageTypeDict = new Dictionary<string, DamageType>();
            public Dictionary<string, Formula> formulaDict = new Dictionary<string, Formula>();
            public Dictionary<string, OperateMode> operateDict = new Dictionary<string, OperateMode>();

            /// <summary>
            /// Only labels registered here are accepted. Members without a label, such as
            /// DamageType.specify, are reached only through the null fallback or, for damage types,
            /// a numeric cell.
            /// </summary>
            public ParamParser()
            {
                executeModeDict["替换"] = ExecuteMode.replace;
                executeModeDict["附加"] = ExecuteMode.append;

                battleLimitDict["任意战斗"] = Battle.Mode.none;
                battleLimitDict["将战"] = Battle.Mode.challenge;
                battleLimitDict["兵战"] = Battle.Mode.melee;

                operateDict["出牌"] = OperateMode.stake;

                eventLimitDict["开场时"] = Battle.EventLimit.start;
                eventLimitDict["攻击时"] = Battle.EventLimit.attack;
                eventLimitDict["防御时"] = Battle.EventLimit.defense;
                eventLimitDict["任意时刻"] = Battle.EventLimit.any;

                troopLimitDict["己方"] = Battle.TroopLimit.friend;
                troopLimitDict["敌方"] = Battle.TroopLimit.opponent;

                // 0:固定 1:攻击值 2:伤害值 3:受伤值
                damageTypeDict["攻击值"] = DamageType.physical;
                damageTypeDict["伤害值"] = DamageType.damage;
                damageTypeDict["受伤值"] = DamageType.hurt;

                // 0:固定值 //1:计算公式(值X参数0+参数1 2:自己.体质 3:自己.智力 4:自己.统率 5:自己.武力 6:自己.生命 7:自己.生命上限 8:自己.带兵 9:自己.特技 10:自己.攻击 11:自己.防御 12:目标.体质 13:目标.智力 14:目标.统率 15:目标.武力 16:目标.生命 17:目标.生命上限 18:目标.带兵 19:目标.特技 20:目标.攻击 21:目标.防御)
                formulaDict["值x参数0+参数1"] = Formula.multiply;
                // All these keys share the same prefix and differ only in the part after it, so a
                // mistyped attribute in the sheet throws rather than falling back to multiply.
                formulaDict["值x参数0+参数1x自己.体质"] = Formula.selfStrength;
                formulaDict["值x参数0+参数1x自己.智力"] = Formula.selfWits;
                formulaDict["值x参数0+参数1x自己.统率"] = Formula.selfCommand;
                formulaDict["值x参数0+参数1x自己.武力"] = Formula.selfPower;
                formulaDict["值x参数0+参数1x自己.生命"] = Formula.selfLife;
                formulaDict["值x参数0+参数1x自己.生命上限"] = Formula.selfLifeMax;
                formulaDict["值x参数0+参数1x自己.带兵"] = Formula.selfLead;
                formulaDict["值x参数0+参数1x自己.特技"] = Formula.selfStunt;
                formulaDict["值x参数0+参数1x自己.攻击"] = Formula.selfAttack;
                formulaDict["值x参数0+参数1x自己.防御"] = Formula.selfDefense;
                formulaDict["值x参数0+参数1x目标.体质"] = Formula.targetStrength;
                formulaDict["值x参数0+参数1x目标.智力"] = Formula.targetWits;
                formulaDict["值x参数0+参数1x目标.统率"] = Formula.targetCommand;
                formulaDict["值x参数0+参数1x目标.武力"] = Formula.targetPower;
                formulaDict["值x参数0+参数1x目标.生命"] = Formula.targetLife;
                formulaDict["值x参数0+参数1x目标.生命上限"] = Formula.targetLifeMax;
                formulaDict["值x参数0+参数1x目标.带兵"] = Formula.targetLead;
                formulaDict["值x参数0+参数1x目标.特技"] = Formula.targetStunt;
                formulaDict["值x参数0+参数1x目标.攻击"] = Formula.targetAttack;
                formulaDict["值x参数0+参数1x目标.防御"] = Formula.targetDefense;
            }
        }

        /// <summary>
        /// The values are fixed explicitly, so the 0 produced for an empty cell always means none.
        /// </summary>
        public enum ExecuteMode
        {
            none = 0,
            replace = 1,
            append = 2,
            Troop = 3,
        }

        public enum OperateMode
        {
            none = 0,
            stake = 1
        }

        /// <summary>
        /// specify (0) marks a fixed amount taken from the cell itself; the other members come only
        /// from damageTypeDict labels.
        /// </summary>
        public enum DamageType
        {
            specify = 0,
            physical = 1,
            damage = 2,
            hurt = 3
        }

        /// <summary>
        /// The numbering matches the list in the comment above formulaDict, and the parsing code
        /// relies on 0 being none when it casts the null fallback.
        /// </summary>
        public enum Formula
        {
            none = 0,
            multiply = 1,
            selfStrength = 2,
            selfWits = 3,
            selfCommand = 4,
            selfPower = 5,
            selfLife = 6,
            selfLifeMax = 7,
            selfLead = 8,
            selfStunt = 9,
            selfAttack = 10,
            selfDefense = 11,
            targetStrength = 12,
            targetWits = 13,
            targetCommand = 14,
            targetPower = 15,
            targetLife = 16,
            targetLifeMax = 17,
            targetLead = 18,
            targetStunt = 19,
            targetAttack = 20,
            targetDefense = 21
        }

        /// <summary>
        /// A life threshold parsed from text such as "&lt;=30": formula holds the operator and
        /// value the number after it. An empty cell produces none with value 0.
        /// </summary>
        public class CompareInfo
        {
            public float value { get; internal set; }
            public Formula formula { get; internal set; }

            public enum Formula
            {
                none = 0,
                L = 1,
                LE = 2,
                G = 3,
                GE = 4
            }
        }

        /// <summary>
        /// The result of one six-cell block read by DumpDamageInfo; its setters are internal, so
        /// only code in this assembly fills it.
        /// </summary>
        public class DamageInfo
        {
            public float value { get; internal set; }
            public DamageType type { get; internal set; }
            public float param0 { get; internal set; }
            public float param1 { get; internal set; }
            public Formula formula { get; internal set; }
            public string buff { get; internal set; }
            public int buffTime { get; internal set; }
        }

        /// <summary>
        /// Reads exactly six cells in the order type, param0, param1, formula, buff, buffTime; the
        /// count of 35 in FillData depends on this.
        /// </summary>
        private void DumpDamageInfo(DamageInfo di, Queue<string> data)
        {
            var type = NullOrData(data.Dequeue());
            float value;
            if (type == null)
            {
                di.type = DamageType.specify;
                di.value = 0;
            }
            else if (float.TryParse(type, out value))
            {
                // A numeric type cell is a fixed amount: "120" gives specify with value 120, while
                // a label gives its mapped type with value 0.
                di.type = DamageType.specify;
                di.value = value;
            }
            else
            {
                // Text that is not numeric must be a damageTypeDict key, or the indexer throws
                // KeyNotFoundException.
                di.type = paramParser.damageTypeDict[type];
                di.value = 0;
            }

            var param0 = NullOrData(data.Dequeue());
            di.param0 = param0 == null ? 0 : Convert.ToSingle(param0);
            var param1 = NullOrData(data.Dequeue());
            di.param1 = param1 == null ? 0 : Convert.ToSingle(param1);
            var formula = NullOrData(data.Dequeue());
            di.formula = (Formula)(formula == null ? 0 : paramParser.formulaDict[formula]);
            di.buff = NullOrData(data.Dequeue());
            // buffTime has no null fallback, so this cell must hold an integer.
            di.buffTime = Convert.ToInt32(data.Dequeue());
        }

        /// <summary>
        /// Reads an operator prefix followed by a number: "&lt;=30" gives LE and 30, "&gt;=50"
        /// gives GE and 50, "&lt;20" gives L and 20, "&gt;10" gives G and 10.
        /// </summary>
        private void ParseCompareInfo(CompareInfo ci, string text)
        {
            if (text == null)
            {
                ci.formula = CompareInfo.Formula.none;
                ci.value = 0;
            }
            else if (text[1] == '=')
            {
                // Any first character other than '<' counts as greater, so the '>' sign itself is
                // never checked.
                if (text[0] == '<')
                    ci.formula = CompareInfo.Formula.LE;
                else
                    ci.formula = CompareInfo.Formula.GE;

                // A two-character operator leaves the number starting at index 2. text[1] is read
                // with no length check, so any non-null cell needs at least two characters.
                ci.value = Convert.ToSingle(text.Substring(2));
            }
            else
            {
                if (text[0] == '<')
                    ci.formula = CompareInfo.Formula.L;
                else
                    ci.formula = CompareInfo.Formula.G;

                // A single-character operator leaves the number starting at index 1, so "<20"
                // yields 20.
                ci.value = Convert.ToSingle(text.Substring(1));
            }
        }
    }
}
