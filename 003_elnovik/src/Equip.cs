/*
 * Defines the sync keys and kinds for a hero's equipment and maps each kind to its config id. The
 * weapon id comes from the hero's template, while the other kinds share fixed ids.
 */
namespace elnovik
{
    public class Equip
    {
        /// <summary>
        /// 同步信息ID
        /// </summary>
        public enum SyncKey : byte
        {
            account = 0,        // 账号ID
            hero = 1,           // 所属武将ID
            type = 2,           // 装备种类
            selected = 3,       // 被选择的口诀下标， -1 为未选择
            level_0 = 4,        // 装备等级
            /// <summary>
            /// Keys 4 through 17 hold one level for each tree node: with nodeNum 14, level_13 = 4 +
            /// 14 - 1 = 17.
            /// </summary>
            level_13 = level_0 + EquipTree.nodeNum - 1,      // 装备等级
        }

        /// <summary>
        /// 装备种类
        /// </summary>
        public enum Type : int
        {
            weapon = 0,             // 兵器
            helmet,             // 头盔
            loricae,            // 铠甲
            seal,               // 印玺
            knowledge,          // 口诀
            Count,
        }

        public static string GetExcel(Hero hero, Type equipType) {
            switch (equipType) {
                case Type.weapon:
                    return hero.template.weapon;

                case Type.helmet:
                    return "TouKui_TongYong";

                case Type.loricae:
                    return "KaiJia_TongYong";

                case Type.seal:
                    return "YinXin_TongYong";

                case Type.knowledge:
                    return "BingShu_TongYong";
            }

            // Reached for Type.Count or for any value outside the enum.
            return null;
        }

    }
}
