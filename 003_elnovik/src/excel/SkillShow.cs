using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// What a skill shows when it is cast (animation, effects on the body, bullet).
    /// </summary>
    public class SkillShow : ExcelItem
    {
        /// <summary>
        /// Where the caster's animation plays; Self: on the caster when the damage is shown.
        /// </summary>
        public enum AniPos
        {
            Self = 0,
        }

        /// <summary>
        /// How a bullet flies. Only repeat launches bullets; none (an empty cell) shows none.
        /// </summary>
        public enum EffectPathway
        {
            none = 0,
            repeat = 1,
        }

        /// <summary>
        /// combine: one bullet towards the middle of all targets; divide: one bullet per target.
        /// </summary>
        public enum EffectInstanceType
        {
            combine = 0,
            divide = 1,
        }

        /// <summary>
        /// Which unit of the bout a position belongs to. none (an empty cell) gives no position,
        /// and the bullet path then takes its other end.
        /// </summary>
        public enum TargetType
        {
            none = 0,
            host = 1,
            target = 2,
        }

        /// <summary>
        /// A node on a unit: the part of the body, and whose body.
        /// </summary>
        public class EffectPos
        {
            public enum Type
            {
                head = 0,
                hand,
                body,
                foot,
                weapon,
            }

            public Type type { get; internal set; }
            public TargetType target { get; internal set; }
        }

        /// <summary>施法动画</summary>
        public string animation { get; private set; }
        public AniPos aniPos { get; private set; }
        /// <summary>头部特效</summary>
        public string headEffect { get; private set; }
        /// <summary>手部特效</summary>
        public string handEffect { get; private set; }
        /// <summary>身体特效</summary>
        public string bodyEffect { get; private set; }
        /// <summary>脚部特效</summary>
        public string footEffect { get; private set; }
        /// <summary>武器特效</summary>
        public string weaponEffect { get; private set; }
        /// <summary>子弹特效</summary>
        public string bulletEffect { get; private set; }
        /// <summary>子弹击中特效</summary>
        public string bulletHitEffect { get; private set; }
        /// <summary>The bullet's flight time (seconds)</summary>
        public float bulletTime { get; private set; }
        /// <summary>子弹起点</summary>
        public EffectPos bulletStartPos { get; private set; }
        /// <summary>子弹终点</summary>
        public EffectPos bulletEndPos { get; private set; }
        public EffectPathway bulletPathway { get; private set; }
        /// <summary>The path parameter (for repeat: the arc height)</summary>
        public string bulletPathwayParam { get; private set; }
        public EffectInstanceType bulletInstanceType { get; private set; }
        /// <summary>受击特效</summary>
        public string damageEffect { get; private set; }
        public EffectPos.Type damageEffectPos { get; private set; }
        /// <summary>身体缩放</summary>
        public float selfBodyScale { get; private set; }
        /// <summary>隐藏武器拖尾</summary>
        public bool hideWeaponTrail { get; private set; }

        /// <summary>
        /// 21 cells, in the order of the properties; each EffectPos takes two cells, type then
        /// target. Enum cells take the member name or its number, and an empty one gives the zero
        /// member. An empty selfBodyScale is 1, since every shown unit is scaled to it.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 21)
                return false;

            animation = NullOrData(data.Dequeue());
            aniPos = ParseEnum<AniPos>(data.Dequeue());
            headEffect = NullOrData(data.Dequeue());
            handEffect = NullOrData(data.Dequeue());
            bodyEffect = NullOrData(data.Dequeue());
            footEffect = NullOrData(data.Dequeue());
            weaponEffect = NullOrData(data.Dequeue());
            bulletEffect = NullOrData(data.Dequeue());
            bulletHitEffect = NullOrData(data.Dequeue());
            bulletTime = Convert.ToSingle(data.Dequeue());
            bulletStartPos = new EffectPos();
            bulletStartPos.type = ParseEnum<EffectPos.Type>(data.Dequeue());
            bulletStartPos.target = ParseEnum<TargetType>(data.Dequeue());
            bulletEndPos = new EffectPos();
            bulletEndPos.type = ParseEnum<EffectPos.Type>(data.Dequeue());
            bulletEndPos.target = ParseEnum<TargetType>(data.Dequeue());
            bulletPathway = ParseEnum<EffectPathway>(data.Dequeue());
            bulletPathwayParam = NullOrData(data.Dequeue());
            bulletInstanceType = ParseEnum<EffectInstanceType>(data.Dequeue());
            damageEffect = NullOrData(data.Dequeue());
            damageEffectPos = ParseEnum<EffectPos.Type>(data.Dequeue());
            var selfBodyScale = NullOrData(data.Dequeue());
            this.selfBodyScale = selfBodyScale == null ? 1 : Convert.ToSingle(selfBodyScale);
            hideWeaponTrail = Convert.ToInt32(data.Dequeue()) != 0;
            return true;
        }

        /// <summary>
        /// A member name or number; an unknown name throws.
        /// </summary>
        private static T ParseEnum<T>(string text) where T : struct
        {
            text = NullOrData(text);
            return text == null ? default(T) : (T)Enum.Parse(typeof(T), text);
        }
    }
}
