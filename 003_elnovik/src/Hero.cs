/*
 * Models a game hero built from spreadsheet templates and keeps its derived stats in step with
 * everything that feeds them. The constructor loads the hero and soldier templates and then builds
 * the effect set, attributes, buff set, equipment trees and skill tree. It wires their change
 * events to handlers that call EffectSet.Refresh, and setting level or starGrade also triggers a
 * refresh. Refresh gathers effects from the selected equipment, skill innate buffs, active
 * relations and current buffs. It then derives primary stats from the template and star ratio,
 * derives secondary stats from the primaries and level, and rescales life to the new maximum.
 * GetFighting combines the refreshed stats with table weights into one score.
 */
namespace elnovik
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using elnovik.excel;

    /// <summary>
    /// 英雄
    /// </summary>
    public class Hero : ICloneable, IDisposable
    {
        #region Enum
        /// <summary>
        /// 同步参数键
        /// </summary>
        public enum SyncKey : byte
        {
            /// <summary>
            /// 所有者
            /// </summary>
            account = 0,
            /// <summary>
            /// ID
            /// </summary>
            id,

            /// <summary>
            /// starGrade is the first key after account and id, and Start aliases it below.
            /// </summary>
            starGrade,

            /// <summary>
            /// 等级
            /// </summary>
            level,
            /// <summary>
            /// 经验值
            /// </summary>
            exp,
            /// <summary>
            /// 任工作地板ID索引
            /// </summary>
            affaired,
            /// <summary>
            /// 任练兵场地板ID索引
            /// </summary>
            train,

            /// <summary>
            /// Start equals starGrade (2) and Count equals train + 1 (7), so the keys from Start up
            /// to Count leave out account and id, while del (8) sits outside that range.
            /// </summary>
            Start = starGrade,
            /// <summary>
            /// 同步键数量
            /// </summary>
            Count = train + 1,
            /// <summary>
            /// 除名
            /// </summary>
            del = Count + 1,
        };
       
        #endregion

        #region Event
        /// <summary>英雄装备被选中事件回调</summary>
        public delegate void EquipSelectEvent(EquipTree tree, int selected);
        /// <summary>英雄装备被升级事件回调</summary>
        public delegate void EquipUpgradeEvent(EquipNode node, int oldLevel);

        /// <summary>技能变化时执行的动作</summary>
        /// <param name="tree"></param>
        /// <param name="index"></param>
        /// <param name="oldSkill"></param>
        private void OnSkillChanged(SkillTree tree, int index, Skill oldSkill)
        {
            // Any skill change can change which innate buffs Collect gathers, so every derived
            // stat is recomputed; the tree, index and old skill are not needed for that.
            effectSet.Refresh();
        }
        /// <summary>
        /// Buff变化时执行的动作
        /// </summary>
        /// <param name="buffSet"></param>
        /// <param name="buff"></param>
        /// <param name="add"></param>
        private void OnBuffChanged(BuffSet buffSet, Buff buff, bool add)
        {
            // Adding or removing a buff changes what Collect gathers, so the stats are rebuilt
            // from scratch rather than patched by this one buff.
            effectSet.Refresh();
        }
        /// <summary>
        /// Buff清空时执行的动作
        /// </summary>
        /// <param name="buffSet"></param>
        private void OnBuffCleared(BuffSet buffSet)
        {
            // Recomputes once the buff set reports a clear, so the buff effects gathered by
            // Collect follow whatever buffs remain in buffSet.
            effectSet.Refresh();
        }

        /// <summary>装备选中时执行的动作</summary>
        /// <param name="tree"></param>
        /// <param name="selected"></param>
        private void OnEquipSelected(EquipTree tree, int selected)
        {
            // Stats are refreshed before listeners run, so a subscriber to equipSelectEvent
            // already sees values that include the newly selected piece.
            effectSet.Refresh();

            // The event is null while nobody has subscribed, so it is checked before the call.
            if (null != equipSelectEvent)
                equipSelectEvent(tree, selected);
        }
        /// <summary>装备升级执行的动作</summary>
        /// <param name="node"></param>
        /// <param name="oldLevel"></param>
        private void OnEquipUpgraded(EquipNode node, int oldLevel)
        {
            // Refreshes first so that upgrade listeners read stats that already reflect the node's
            // new level; oldLevel is passed through unchanged.
            effectSet.Refresh();

            if (null != equipUpgradeEvent)
                equipUpgradeEvent(node, oldLevel);
        }

        /// <summary>通知账号有新英雄创建时执行的动作</summary>
        /// <param name="account"></param>
        /// <param name="hero"></param>
        /// <param name="add"></param>
        private void OnAccountHeroChanged(Account account, Hero hero, bool add)
        {
            // The account reports every hero change, including this one, and this hero's own event
            // is ignored. A change to another hero triggers a refresh, since ActiveRelations asks
            // the account to check having-rule relations.
            if (this == hero)
                return;

            effectSet.Refresh();
        }
        #endregion

        #region 工具 Tools
        /// <summary>
        /// 问题计算参数
        /// </summary>
        private static CalcParam data
        {
            // Reads the FightingCalc row of the calculation parameter table on every access; C0 to
            // C5 are its first six values and are used by the fighting formulas below.
            get { return _ExcelSet.Instance.calcParam.Items["FightingCalc"]; }
        }
        /// <summary>公式参数</summary>
        public static float C0 { get { return data[0]; } }
        /// <summary>公式参数</summary>
        public static float C1 { get { return data[1]; } }
        /// <summary>公式参数</summary>
        public static float C2 { get { return data[2]; } }
        /// <summary>公式参数</summary>
        public static float C3 { get { return data[3]; } }
        /// <summary>公式参数</summary>
        public static float C4 { get { return data[4]; } }
        /// <summary>公式参数</summary>
        public static float C5 { get { return data[5]; } }

        /// <summary>
        /// 通过键名获取 FightingInfo 里的元素
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static FightingInfo GetFightingInfoByHeroKey(FightingInfo.HeroKey key)
        {
            // Fighting info rows are keyed by the enum's numeric value written as a string, so a
            // key whose value is 3 looks up the row named "3".
            return _ExcelSet.Instance.fightingInfo.Items[((int)key).ToString()];
        }

        /// <summary>
        /// Returns one stat multiplied by its weight for this hero's profession; for example,
        /// attack 120 with a weight of 0.5 gives 60. The skill key uses 1.0, so it returns the bare
        /// weight, which CalcSkillWightResult uses as a multiplier. A key that the switch does not
        /// list yields 0.
        /// </summary>
        private double GetHeroProperty(FightingInfo.HeroKey key)
        {
            double value = 0;

            switch (key)
            {
                case FightingInfo.HeroKey.EHK_Strength:
                    value = strength;
                    break;
                case FightingInfo.HeroKey.EHK_Power:
                    value = power;
                    break;
                case FightingInfo.HeroKey.EHK_Wits:
                    value = wits;
                    break;
                case FightingInfo.HeroKey.EHK_Command:
                    value = command;
                    break;
                case FightingInfo.HeroKey.EHK_Life:
                    value = lifeMax;
                    break;
                case FightingInfo.HeroKey.EHK_Attack:
                    value = attack;
                    break;
                case FightingInfo.HeroKey.EHK_Defense:
                    value = defense;
                    break;
                case FightingInfo.HeroKey.EHK_SoldierLead:
                    value = soldierLead;
                    break;
                case FightingInfo.HeroKey.EHK_Stunt:
                    value = stunt;
                    break;
                case FightingInfo.HeroKey.EHK_Skill:
                    value = 1.0;
                    break;
            }

            // The table row is indexed by profession, so the same stat can count differently for
            // each profession.
            return value * GetFightingInfoByHeroKey(key)[template.profession];
        }
        /// <summary>
        /// Adds the three parts and rounds by adding 0.5 before truncating, so 1234.6 becomes 1235
        /// and 1234.4 becomes 1234. The parts are the weighted primary stats scaled by level, the
        /// weighted secondary stats, and the skill weights scaled by level.
        /// </summary>
        public int GetFighting()
        {
            double tmp = 0.0;
            tmp = tmp + CalcFightingResult1();
            tmp = tmp + CalcFightingResult2();
            tmp = tmp + CalcFightingResult3();
            return (int)(tmp + 0.5);
        }
        private double CalcFightingResult1()
        {
            double result = 0.0;
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Strength);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Power);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Wits);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Command);

            // Weighted primaries are scaled by level to the power C0 divided by C1; with level 10,
            // C0 = 2 and C1 = 100, a weighted sum of 50 becomes 10^2 / 100 * 50 = 50.
            result = Math.Pow(level, C0) / C1 * result;

            return result;
        }
        /// <summary>
        /// Secondary stats get no level factor here, because RefreshSecondary already adds level
        /// into each of their base values.
        /// </summary>
        private double CalcFightingResult2()
        {
            double result = 0.0;
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Life);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Attack);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Defense);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_SoldierLead);
            result = result + GetHeroProperty(FightingInfo.HeroKey.EHK_Stunt);
            return result;
        }
        private double CalcFightingResult3()
        {
            double skillResult = 0.0;
            skillResult += CalcSkillWightResult();

            // The skill weight is scaled by level^C2 / C3 * C4; with level 10, C2 = 1, C3 = 5 and
            // C4 = 2, a skill total of 30 becomes 10 / 5 * 2 * 30 = 120.
            skillResult = Math.Pow(level, C2) / C3 * C4 * skillResult;

            return skillResult;
        }
        private double CalcSkillWightResult()
        {
            double skill_wight_result=0.0f;
            // Sums the fightingWeight of each skill template in the tree, then multiplies once by
            // the profession weight of the skill key; skills weighing 4 and 6 with a weight of 1.5
            // give 15.
            foreach (var skillinfo in skillTree.skills)
            {
                skill_wight_result += skillinfo.Template.fightingWeight;
            }
            skill_wight_result = skill_wight_result * GetHeroProperty(FightingInfo.HeroKey.EHK_Skill);
            return skill_wight_result;
        }
        #endregion

        /// <summary>
        /// 英雄效果集
        /// </summary>
        public class EffectSet
        {
            /// <summary>刷新事件回调</summary>
            public delegate void RefreshEventHandler(EffectSet effectSet);

            /// <summary>刷新事件</summary>
            public event RefreshEventHandler RefreshEvent = null;

            /// <summary>
            /// 效果数据
            /// </summary>
            public class Data
            {
                /// <summary>所有效果列表</summary>
                public List<Effect>[] lists { get; private set; }

                /// <summary>
                /// 初始化
                /// </summary>
                public Data()
                {
                    // The array has exactly two slots, one per list that Statistic reads: list 0
                    // is added and list 1 multiplied. Add picks the slot by the effect's calc
                    // value cast to int, and each list stays null until its first effect arrives.
                    lists = new List<Effect>[2];
                }
            }

            /// <summary>
            /// Effects grouped by the stat type they change; Collect clears and refills this on
            /// every refresh.
            /// </summary>
            private Dictionary<Effect.Type, Data> effects = new Dictionary<Effect.Type, Data>();
            /// <summary>
            /// Carried from RefreshBegin to RefreshEnd within a single refresh, and it keeps its
            /// previous value whenever lifeMax is not positive.
            /// </summary>
            private float lifeRatio = 1.0f;

            /// <summary>英雄</summary>
            public Hero Owner { get; private set; }

            /// <summary>
            /// 初始化
            /// </summary>
            /// <param name="owner">英雄</param>
            public EffectSet(Hero owner)
            {
                Owner = owner;
            }

            /// <summary>
            /// 添加
            /// </summary>
            /// <param name="effect">效果</param>
            private void Add(Effect effect)
            {
                // Creates the per-type entry and the per-calc list on first use. Duplicates are
                // kept, so adding the same effect twice makes it count twice in Statistic.
                if (!effects.ContainsKey(effect.type))
                    effects[effect.type] = new Data();
                Data _data = effects[effect.type];

                if (_data.lists[(int)effect.calc] == null)
                    _data.lists[(int)effect.calc] = new List<Effect>();         
                _data.lists[(int)effect.calc].Add(effect);
            }
            /// <summary>
            /// 移除
            /// </summary>
            /// <param name="effect">效果</param>
            private void Remove(Effect effect)
            {
                if (!effects.ContainsKey(effect.type))
                    return;
                Data _data = effects[effect.type];

                if (_data.lists[(int)effect.calc] == null)
                    return;
                // Only one occurrence is removed even if the effect was added more than once; a
                // missing type, list or entry leaves the set unchanged.
                Effect tmpEffect = _data.lists[(int)effect.calc].Find((Effect a) => { return a == effect; });
                if (tmpEffect == null)
                    return;
                _data.lists[(int)effect.calc].Remove(tmpEffect);
            }

            /// <summary>
            /// 添加Buff动态效果
            /// </summary>
            /// <param name="buffID"></param>
            private void AddBuffEffects(string buffID)
            {
                // Wraps the ID in a temporary Buff, passing -1 as its second argument, only so
                // that its template's effects can be read.
                AddBuffEffects(new Buff(buffID, -1));
            }
            private void AddBuffEffects(Buff buff)
            {
                // Every effect in the buff's template is added, so the same buff collected twice
                // contributes twice.
                foreach (var effect in buff.template.effects.Values)
                    Add(effect);
            }

            /// <summary>刷新动作前执行的动作</summary>
            private void RefreshBegin()
            {
                // Collect runs before the ratio is taken. The ratio uses lifeMax from the previous
                // refresh, because lifeMax is only rewritten later, in RefreshSecondary.
                Collect();
                // Saves the current life as a fraction of the old maximum so that RefreshEnd can
                // scale life to the new maximum. For example, life 50 of 200 gives 0.25, and a new
                // maximum of 240 then restores life to 60. A new hero, with no maximum yet, starts full.
                if (Owner.lifeMax > 0) lifeRatio = Owner.life / Owner.lifeMax;
            }
            /// <summary>刷新动作后执行的动作</summary>
            private void RefreshEnd()
            {
                // Applies the saved ratio to the maximum that RefreshSecondary has just computed.
                Owner.life = Owner.lifeMax * lifeRatio;
            }

            /// <summary>
            /// 刷新效果
            /// </summary>
            public void Refresh()
            {
                // The order matters. Effects must be collected before primaries are computed,
                // primaries before secondaries, which read strength, command, wits and power, and
                // life is rescaled only after lifeMax has changed.
                RefreshBegin();
                RefreshPrimary();
                RefreshSecondary();
                RefreshEnd();

                // Listeners run only after all stats and life have been updated.
                if (null != RefreshEvent)
                    RefreshEvent(this);
            }
            private void RefreshPrimary()
            {
                // A star grade of 0 or below keeps the template values. Otherwise the
                // heroStarEffect row for that grade supplies a multiplier; for example, 1.2 turns
                // template strength 100 into base 120 before effects apply.
                float extraRatio = 1.0f;
                if (Owner.starGrade > 0)
                    extraRatio = _ExcelSet.Instance.heroStarEffect.Items[Owner.starGrade.ToString()].param;

                // Each primary stat stores the multiplied template value as its base and the
                // effect-adjusted value as its current value.
                Owner.baseStrength = Owner.template.strength * extraRatio;
                Owner.strength = Statistic(Owner.baseStrength, Effect.Type.strength);
                Owner.baseWits = Owner.template.wits * extraRatio;
                Owner.wits = Statistic(Owner.baseWits, Effect.Type.wits);
                Owner.baseCommand = Owner.template.command * extraRatio;
                Owner.command = Statistic(Owner.baseCommand, Effect.Type.command);
                Owner.basePower = Owner.template.power * extraRatio;
                Owner.power = Statistic(Owner.basePower, Effect.Type.power);
            }
            private void RefreshSecondary()
            {
                // parameterC = (level - p0)^p1 / p2 + p3, taken from the LevelEffect row; level 11
                // with p0 = 1, p1 = 1, p2 = 10 and p3 = 1 gives 10 / 10 + 1 = 2.
                CalcParam levelEffect = _ExcelSet.Instance.calcParam.Items["LevelEffect"];
                float parameterC = (float)(Math.Pow(Owner.level - levelEffect[0], levelEffect[1])
                    / levelEffect[2] + levelEffect[3]);
                // Each star adds starParamAdvance to every growth parameter below; 0.1 per star at
                // 3 stars adds 0.3.
                float cardParamAdvance = Owner.template.starParamAdvance * Owner.starGrade;

                float tmpBaseParam = (Owner.template.lifeParam + cardParamAdvance) * parameterC;
                CalcParam cultivateR1 = _ExcelSet.Instance.calcParam.Items["LifeCultivate"];
                // Base life = template life + strength * (lifeParam + star advance) * parameterC *
                // the LifeCultivate factor + level; for example, 100 + 50 * 0.5 * 2 * 1 + 10 =
                // 160.
                Owner.baseLife = Owner.template.life + Owner.strength * tmpBaseParam * cultivateR1[0] + Owner.level;
                // lifeMax is written here, and RefreshEnd then uses it to rescale current life.
                Owner.lifeMax = Statistic(Owner.baseLife, Effect.Type.life);

                // The remaining stats follow the same shape as life: soldier lead grows with
                // command, stunt with wits, attack with power, and defense, like life, with
                // strength.
                tmpBaseParam = (Owner.template.soldierLeadParam + cardParamAdvance) * parameterC;
                CalcParam cultivateR2 = _ExcelSet.Instance.calcParam.Items["SoldierLeadCultivate"];
                Owner.baseSoldierLead = Owner.template.soldierLead + Owner.command * tmpBaseParam * cultivateR2[0] + Owner.level;
                Owner.soldierLead = Statistic(Owner.baseSoldierLead, Effect.Type.lead);

                tmpBaseParam = (Owner.template.stuntParam + cardParamAdvance) * parameterC;
                CalcParam cultivateR3 = _ExcelSet.Instance.calcParam.Items["StuntCultivate"];
                Owner.baseStunt = Owner.template.stunt + Owner.wits * tmpBaseParam * cultivateR3[0] + Owner.level;
                Owner.stunt = Statistic(Owner.baseStunt, Effect.Type.stunt);

                tmpBaseParam = (Owner.template.attackParam + cardParamAdvance) * parameterC;
                CalcParam cultivateR4 = _ExcelSet.Instance.calcParam.Items["AttackCultivate"];
                Owner.baseAttack = Owner.template.attack + Owner.power * tmpBaseParam * cultivateR4[0] + Owner.level;
                Owner.attack = Statistic(Owner.baseAttack, Effect.Type.attack);

                tmpBaseParam = (Owner.template.defenseParam + cardParamAdvance) * parameterC;
                CalcParam cultivateR5 = _ExcelSet.Instance.calcParam.Items["DefenseCultivate"];
                Owner.baseDefense = Owner.template.defense + Owner.strength * tmpBaseParam * cultivateR5[0] + Owner.level;
                Owner.defense = Statistic(Owner.baseDefense, Effect.Type.defense);
            }

            /// <summary>
            /// 统计数值
            /// </summary>
            /// <param name="initValue">初始值</param>
            /// <param name="type">效果类型</param>
            /// <returns>统计值</returns>
            public float Statistic(float initValue, Effect.Type type)
            {
                // A type with no collected effects returns its base value unchanged.
                Data _data;
                if (!effects.TryGetValue(type, out _data))
                    return initValue;

                // All additive effects apply before any multiplier, so a base of 100 with +20 and
                // ×1.5 gives (100 + 20) * 1.5 = 180, not 100 * 1.5 + 20 = 170.
                float value = initValue;
                if (_data.lists[0] != null)
                {
                    foreach (Effect a in _data.lists[0])
                    {
                        Effect effect = (Effect)a;
                        value += (float)(effect.value);
                    }
                }
                if (_data.lists[1] != null)
                {
                    foreach (Effect a in _data.lists[1])
                    {
                        Effect effect = (Effect)a;
                        value *= (float)(effect.value);
                    }
                }

                return value;
            }

            /// <summary>
            /// 收集动态效果
            /// </summary>
            private void Collect()
            {
                // Rebuilt from nothing on every refresh, so a removed buff or deselected item
                // drops out without any call to Remove.
                effects.Clear();

                EquipTree tmp_equips;
                EquipNode tmp_currEquip;
                foreach (var item in Owner.equips)
                {
                    tmp_equips = item.Value;
                    // A tree with no selection (-1), or whose selected piece is at level 0 or
                    // below, contributes nothing.
                    if (tmp_equips.selected == -1)
                        continue;

                    tmp_currEquip = tmp_equips.nodes[tmp_equips.selected];
                    if (tmp_currEquip.level <= 0)
                        continue;

                    // Each entry of the selected equipment's effects becomes a new additive effect
                    // with that type and value.
                    foreach (var index in tmp_currEquip.equip.effects)
                        Add(new Effect(index.Key, Effect.Calc.plus, index.Value));
                }

                foreach (Skill skill in Owner.skillTree.skills)
                {
                    // Skills without an innate buff are skipped; relation buffs and active buffs
                    // are added after these.
                    if (skill.Template.innateBuff != null)
                        AddBuffEffects(skill.Template.innateBuff);
                }

                // ActiveRelations is an iterator, so its relation checks run again during every
                // refresh.
                foreach (HeroRelation relation in Owner.ActiveRelations)
                    AddBuffEffects(relation.buff);

                foreach (var buff in Owner.buffSet.buffs)
                    AddBuffEffects(buff);
            }
        }

        #region Key
        /// <summary>账号</summary>
        public Account owner { get; protected set; }
        /// <summary>ID</summary>
        public string id { get; set; }

        #region From Excel
        /// <summary>
        /// 英雄模板
        /// </summary>
        public elnovik.excel.Hero template { get; private set; }
        /// <summary>
        /// 英雄对应兵种模板
        /// </summary>
        public Soldier soldierTemplate { get; set; }
        /// <summary>力量</summary>
        public float strength { get; private set; }
        /// <summary>智力</summary>
        public float wits { get; private set; }
        /// <summary>统率</summary>
        public float command { get; private set; }
        /// <summary>武力</summary>
        public float power { get; private set; }
        /// <summary>生命上限</summary>
        public float lifeMax { get; private set; }
        /// <summary>兵统</summary>
        public float soldierLead { get; private set; }
        /// <summary>特技</summary>
        public float stunt { get; private set; }
        /// <summary>攻击力</summary>
        public float attack { get; private set; }
        /// <summary>防御力</summary>
        public float defense { get; private set; }

        /// <summary>基础力量</summary>
        public float baseStrength { get; private set; }
        /// <summary>基础智力</summary>
        public float baseWits { get; private set; }
        /// <summary>基础统率</summary>
        public float baseCommand { get; private set; }
        /// <summary>基础武力</summary>
        public float basePower { get; private set; }
        /// <summary>基础生命上限</summary>
        public float baseLife { get; private set; }
        /// <summary>基础兵统</summary>
        public float baseSoldierLead { get; private set; }
        /// <summary>基础特技</summary>
        public float baseStunt { get; private set; }
        /// <summary>基础攻击力</summary>
        public float baseAttack { get; private set; }
        /// <summary>基础防御值</summary>
        public float baseDefense { get; private set; }
        #endregion
        #region From XML
        #region Saved
        /// <summary>
        /// 英雄等级
        /// </summary>
        public int level
        {
            get { return _level; }
            // Each set runs a full refresh even when the value is unchanged, so everything
            // EffectSet reads must exist before the first assignment.
            set { _level = value; effectSet.Refresh(); }
        }
        private int _level;
        /// <summary>星数</summary>
        public int starGrade
        {
            get { return _starGrade; }
            // Refreshes stats first and then calls skillTree.RefreshMain; both the star multiplier
            // and the star advance depend on this value.
            set { _starGrade = value; effectSet.Refresh(); skillTree.RefreshMain(); }
        }
        private int _starGrade;
        /// <summary>生命值</summary>
        public float life { get; set; }
        /// <summary>经验值</summary>
        public int exp { get; set; }
        /// <summary>
        /// 正在工作地板ID索引
        /// </summary>
        public int affaired { get; set; }
        /// <summary>
        /// 正在练兵地板ID索引
        /// </summary>
        public int train { get; set; }

        #endregion
        #endregion
        #region States
        /// <summary>效果集</summary>
        public EffectSet effectSet { get; private set; }
        /// <summary>
        /// 英雄的属性值
        /// </summary>
        public HeroAttributes attributes { get; private set; }
        /// <summary>
        /// 增益效果集合
        /// </summary>
        public BuffSet buffSet { get; private set; }
        /// <summary>
        /// 装备集
        /// </summary>
        public Dictionary<Equip.Type, EquipTree> equips { get; private set; }
        /// <summary>
        /// 技能树
        /// </summary>
        public SkillTree skillTree { get; private set; }
        /// <summary>
        /// 该英雄所在的部队组
        /// </summary>
        public Troop.Group troopGroup { get; internal set; }
        /// <summary>
        /// 有关联关系的英雄列表
        /// </summary>
        public IEnumerable<HeroRelation> ActiveRelations
        {
            get
            {
                // Relation records are looked up by this hero's id, and a missing record set
                // yields nothing. Battle rules need a troop group whose owner accepts the
                // relation, having rules need the owning account to accept it, and any other rule
                // is never yielded.
                var tmp = _ExcelSet.Instance.heroRelation.FindRecordSet(id);
                if (tmp != null)
                    foreach (var value in tmp.List)
                    {
                        switch (value.rule)
                        {
                            case HeroRelation.Rule.battle:
                                if (troopGroup != null && troopGroup.owner.CheckRelation(value))
                                    yield return value;
                                break;
                            case HeroRelation.Rule.having:
                                if (owner != null && owner.CheckRelation(value))
                                    yield return value;
                                break;
                        }
                    }
            }
        }
        #endregion
        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// 装备选中事件
        /// </summary>
        public event EquipSelectEvent equipSelectEvent = null;
        /// <summary>
        /// 装备升级事件
        /// </summary>
        public event EquipUpgradeEvent equipUpgradeEvent = null;

        /// <summary>
        /// Guards Dispose so that the handlers are detached only once.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="excel_id">Excel表ID</param>
        public Hero(Account _owner, string excel_id)
        {
            // The owner must be set before InitAttributs, which subscribes to the owner's hero
            // change event.
            owner = _owner;
            // Templates come first because InstallSkills reads template.skills and the refresh
            // reads template stats.
            InitTemplates(excel_id);
            InitAttributs();

            level = template.level;  //必须在最后执行（存在值变化通知）
        }

        /// <summary>复制英雄</summary>
        /// <returns>新英雄</returns>
        public object Clone()
        {
            // MemberwiseClone copies fields shallowly, so the copy would share the source's effect
            // set, trees and buff set. InitAttributs replaces these with fresh ones bound to the
            // copy, and then skills and equipment levels are copied across.
            Hero hero = MemberwiseClone() as Hero;

            hero.InitAttributs();
            hero.CloneSkill(skillTree);
            hero.CloneEquip(equips);
            // A hero without an owning account keeps the soldier template it was copied with.
            if (owner != null)
                hero.ChangeSoldierTemplate();

            return hero;
        }

        /// <summary>析构</summary>
        public void Dispose()
        {
            // Detaches the handlers and tells the garbage collector not to run a finalizer for
            // this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>析构</summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Handlers are detached only on an explicit Dispose. Each one removed here was
                // attached in InitAttributs, InstallEquips or InstallSkills, so the hero stops
                // refreshing on those events.
                if (disposing)
                {
                    foreach (EquipTree tree in equips.Values)
                    {
                        tree.selectEvent -= OnEquipSelected;
                        tree.upgradeEvent -= OnEquipUpgraded;
                    }
                    skillTree.skillChangedEvent -= OnSkillChanged;
                    buffSet.changeEvent -= OnBuffChanged;
                    buffSet.clearEvent -= OnBuffCleared;
                    if (owner != null)
                        owner.heroChangedEvent -= OnAccountHeroChanged;
                }

                disposed = true;
            }
        }
        #endregion

        #region Create Won't Installed Object : Skill, Equip
        /// <summary>
        /// 新技能树构造
        /// </summary>
        /// <returns>新技能树</returns>
        protected virtual SkillTree NewSkillTree() { return new SkillTree(this); }
        /// <summary>
        /// 新装备树构造
        /// </summary>
        /// <param name="excel_id">Excel表ID</param>
        /// <returns>新装备树</returns>
        protected virtual EquipTree NewEquipTree(string excel_id) { return new EquipTree(this, excel_id); }
        #endregion
        #region Install
        /// <summary>装备装配</summary>
        /// <param name="equipsFrom">装配依据的装备集</param>
        /// <remarks>
        /// _equips作为关键字被使用的是Equip.Type
        /// </remarks>
        public void CloneEquip(Dictionary<Equip.Type, EquipTree> equipsFrom)
        {
            // Copies equipment state type by type. The target must already hold a tree for each
            // type in the source, or the dictionary indexer throws KeyNotFoundException.
            EquipTree from, to;
            foreach (var item in equipsFrom)
            {
                from = item.Value;
                to = equips[item.Key];

                // Both trees need at least 14 nodes. Levels are copied before the selection, so
                // the selected index refers to nodes that already carry their copied levels.
                for (int i = 0; i < 14; i++)
                    to.nodes[i].level = from.nodes[i].level;

                to.selected = from.selected;
            }
        }

        /// <summary>
        /// 重置所有装备到第一件
        /// </summary>
        public void CleanEquip()
        {
            // Leaves each tree's selection as it is; Collect then skips the selected piece because
            // its level is no longer positive.
            foreach (var i in equips)
            {
                foreach (var j in i.Value.nodes)
                {
                    j.level = 0;
                }
            }
        }

        /// <summary>
        /// 技能树装配
        /// </summary>
        /// <param name="skillFrom">装配依据的技能树</param>
        public void CloneSkill(SkillTree skillFrom)
        {
            // Copies the first three slots and builds each branch as a new skill with the source's
            // ID at the same index, so the two trees share no skill objects. An empty source
            // branch empties the target branch.
            for (int i = 0; i < 3; ++i)
            {
                //使用跟skillFrom相同的槽位信息
                skillTree.slot[i] = skillFrom.slot[i];
                //使用与跟skillFrom相同的技能ID
                if (skillFrom.branch[i] != null)
                    skillTree.branch[i] = skillTree.NewSkill(skillFrom.branch[i].ID, i);
                else
                    skillTree.branch[i] = null;
            }
        }

        private void InitTemplates(string excel_id)
        {
            // The id is also the key for the relation lookup in ActiveRelations.
            id = excel_id;

            //获取此英雄的excel模板
            template = _ExcelSet.Instance.hero.Items[id];

            //获取此英雄的兵种
            soldierTemplate = _ExcelSet.Instance.soldier.Items[template.soldierID];
        }
        private void InitAttributs()
        {
            // The effect set is created before the buff set and trees whose handlers call it.
            effectSet = new EffectSet(this);
            attributes = new HeroAttributes(this);
            buffSet = new BuffSet(this);
            // The buff set is subscribed before equipment and skills are installed.
            buffSet.changeEvent += OnBuffChanged;
            buffSet.clearEvent += OnBuffCleared;

            #region 装配装备和技能
            //装配装备和技能,依据是系统定义的,如果没有定义,则创建的是空装备和技能
            InstallEquips();
            InstallSkills();
            #endregion

            #region 注册事件
            // A hero with no owning account receives no notices about other heroes' changes.
            if (owner != null)
                owner.heroChangedEvent += OnAccountHeroChanged;
            #endregion
        }

        /// <summary>
        /// 安装装备
        /// </summary>
        public void InstallEquips()
        {
            // 新建一个 Tree列表
            equips = new Dictionary<Equip.Type, EquipTree>();

            // Tries the first five equipment types by enum value. A type for which Equip.GetExcel
            // returns null gets no tree, so equips can hold fewer than five entries.
            for (int i = 0; i < 5; ++i)
            {
                string excel_id = Equip.GetExcel(this, (Equip.Type)i);
                if (excel_id is null)
                    continue;

                EquipTree tmp = NewEquipTree(excel_id);

                //事件注册区
                tmp.selectEvent += OnEquipSelected;
                tmp.upgradeEvent += OnEquipUpgraded;

                // Keyed by the tree's own type, which is the key CloneEquip and Collect rely on.
                equips[tmp.type] = tmp;
            }
        }

        /// <summary>
        /// 安装技能
        /// </summary>
        public void InstallSkills()
        {
            // The tree is replaced and subscribed even when the template lists no skills.
            skillTree = NewSkillTree();
            skillTree.skillChangedEvent += OnSkillChanged;
            if (template.skills.Count == 0)
                return;

            // If the first template ID names a skill group, it stands for the group and the
            // following IDs fill slots 0, 1 and so on in order. Otherwise each ID fills the slot
            // with its own index; for IDs [group, a, b], a goes to slot 0 and b to slot 1.
            SkillGroup skillGroup = _ExcelSet.Instance.skillGroup.Find(template.skills[0]);

            int j;
            
            if (skillGroup != null)
            {
                j = 1;

                for (; j < template.skills.Count; ++j)
                {
                    //使原属于技能组的技能被单独配给每个槽位
                    int i = j - 1;
                    skillTree.slot[i] = SkillTree.Slot.Flag.opened;
                    skillTree.branch[i] = skillTree.NewSkill(template.skills[j], i);
                }
            }
            else
            {
                j = 0;

                for(;j < template.skills.Count; ++j)
                {
                    skillTree.slot[j] = SkillTree.Slot.Flag.opened;
                    skillTree.branch[j] = skillTree.NewSkill(template.skills[j], j);

                }
            }
        }
        #endregion

        /// <summary>增加经验值</summary>
        /// <param name="_exp">经验值</param>
        public virtual void AddExp(int _exp)
        {
            // Spends the gained experience level by level. Each pass compares the remainder with
            // the requirement of the current level. If it falls short it is added and the loop
            // ends; otherwise the hero levels up and carries the excess. Zero or negative input
            // changes nothing.
            int total = _exp;

            while (total > 0)
            {
                excel.HeroExp lvInfo = _ExcelSet.Instance.heroExp.Items[level.ToString()];
                xml.AccountParam rule = xml._XmlSet.Instance.accountParam;

                // With 80 of 100 and 50 gained, the gap is 20, the hero reaches the next level
                // with 0, and the remaining 30 is then checked against that level's requirement.
                int gap = lvInfo.exp - exp;
                if (total < gap)
                {
                    exp += total;
                    total = 0;
                }
                else
                {
                    // The cap compares hero level with account level. Once the hero is expExceed
                    // or more levels above the account, experience stops at the current
                    // requirement and the rest is discarded; with expExceed 0, a hero at the
                    // account's level stops levelling.
                    if (level - owner.level >= rule.hero.expExceed)
                    {
                        total = 0;
                        exp = lvInfo.exp;
                    }
                    else
                    {
                        total -= gap;
                        exp = 0;

                        // Each increment refreshes through the level setter, so a large gain
                        // refreshes once per level gained.
                        level += 1;
                    }
                }
            }
        }

        /// <summary>
        /// 改变兵种属性模板
        /// </summary>
        public virtual void ChangeSoldierTemplate()
        {
            // An account soldier level of 0 or below is raised to 1 and written back to the
            // account before use.
            if (owner.soldierLevel <= 0)
                owner.soldierLevel = 1;
            // 获取英雄对应的兵种的ID
            string tmp_soldier_id = template.soldierID;
            // 获取英雄对应的兵种的等级
            int tmp_lv = 0;
            // The wanted soldier level is the account's soldier level plus the UpgradeSoldierLevel
            // science level when that science exists; science level 2 with account level 3 gives
            // 5.
            if (owner.sciencesClone.ContainsKey("UpgradeSoldierLevel"))
            {
                Science tmp_scienceSoldier = owner.sciencesClone["UpgradeSoldierLevel"];
                tmp_lv = Convert.ToInt32(tmp_scienceSoldier.level) + owner.soldierLevel;
            }
            else
            {
                tmp_lv = owner.soldierLevel;
            }

            // The template is replaced only when train is positive. SingleOrDefault returns null
            // when no soldier matches the type and level and throws when more than one does.
            if (train > 0)
            {
                // 根据上述两个条件  确定英雄所需兵种  兵种的属性按角色变化
                soldierTemplate = _ExcelSet.Instance.soldier.Items.Values.SingleOrDefault(s => (int)s.typeDetail == template.soldierType && s.level == tmp_lv);
            }
        }
        /// <summary>
        /// 忙碌状态判断
        /// </summary>
        /// <returns></returns>
        public bool IsBusy()
        {
            // A hero counts as busy when the account finds it assigned to a building or a
            // garrison.
            if (owner.FindBuildingByHero(this) != null)
                return true;
            if (owner.FindGarrisonByHero(this) != null)
                return true;
            return false;
        }
        public bool IsDeleteable()
        {
            // The hero whose id equals the account's leadingRole can never be deleted, and a busy
            // hero cannot be deleted either.
            if (id == owner.leadingRole)
                return false;
            if (IsBusy())
                return false;
            return true;
        }
    }
}
