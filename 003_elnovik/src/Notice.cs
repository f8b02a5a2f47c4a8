using System;

namespace elnovik
{
    /// <summary>
    /// 公告
    /// </summary>
    public class Notice
    {
        /// <summary>
        /// 公告id
        /// </summary>
        public int ID;
        /// <summary>
        /// 公告标题
        /// </summary>
        public string Title;
        /// <summary>
        /// 公告内容
        /// </summary>
        public string Content;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime;
        /// <summary>
        /// 是否活动
        /// </summary>
        public string Act;
        /// <summary>
        /// 公告状态
        /// </summary>
        public int State;
        /// <summary>
        /// 排序（越大越靠前）
        /// </summary>
        public int SortOrder;
        /// <summary>
        /// 公告类型
        /// </summary>
        public int Type;
    }
}
