/*
 * Gathers the string keys that logic code passes along to ask for a player prompt, plus an enum of
 * feedback kinds. The fields are public static and neither const nor readonly, so any code can
 * reassign a key at runtime. Nothing here turns a key into UI; that happens elsewhere.
 */
using cslib;

namespace elnovik
{
    /// <summary>
    /// 反馈界面
    /// 让逻辑层与界面解偶
    /// 逻辑层需要对玩家进行提示时可以用简短的字符串描述需要提示的状况，在这里引发UI事件显示提示窗口
    /// </summary>
    public static class FeedBack
    {
        
        public static string tips_deposit_not_enough = "ui_Prompt_NoRMB";
        public static string tips_equip_success = "Ui_UiTips_EquipSuccess";
        public static string tips_focus_force = "Ui_UiTips_FocusForce";
        public static string tips_cancel_force = "Ui_UiTips_CanelForce";
        public static string tips_need_focus = "Ui_UiTips_NeedFocus";
        public static string tips_enhance_equip = "Ui_UiTips_EnhanceEquip";
        public static string tips_enhance_hero = "Ui_UiTips_EnhanceHero";
        public static string tips_delete_mail = "Ui_UiTips_DeleteMail";
        public static string tips_get_reward = "Ui_UiTips_GetReward";
        public static string tips_target_friend_full = "Ui_UiTips_TargetFriendFull";
        public static string tips_avoid_war_cd_limit = "NoWarToken_Cding";
        public static string tips_target_in_avoid_war_state = "targetInAvoidWarState";
        public static string tips_User_No_Finding = "No_Finding";
        public static string ico_add_soldier = "IcoSolider";
        public static string tips_No_Mingzhong = "ui_NoMinZhong";
        public static string tips_AssistTimes_Limit = "ui_AssistTimes_Limit";
        /// <summary>
        /// There are three feedback kinds. The string fields above do not record which kind each
        /// key belongs to.
        /// </summary>
        public enum FeedBackType
        {
            EFBT_TIPS,
            EFBT_CHAT,
            EFBT_ICO
        }
    }
}
