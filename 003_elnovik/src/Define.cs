namespace elnovik {
    /// <summary>
    /// 操作评分
    /// </summary>
    public enum OperateGrade { 
        none        = 0,                    // 失败
        normal      = 1,                    // 普通
        great       = 2,                    // 出色
        /// <summary>
        /// Values rise with quality, so grades can be compared numerically.
        /// </summary>
        perfect     = 3, 					// 完美
    }

    /// <summary>
    /// 手势类型
    /// </summary>
    public enum GestureType : int {
        /// <summary>
        /// 点击
        /// </summary>
        press = 0,
        /// <summary>
        /// 横滑
        /// </summary>
        horizontal = 1,
        /// <summary>
        /// 纵滑
        /// </summary>
        vertical = 2,
        /// <summary>
        /// 总数
        /// </summary>
        Count,
    }

    /// <summary>
    /// 好感数据
    /// </summary>
    public enum Relation {
        none        = 0,					// 非关注
        attention   = 1,					// 本人已关注对方
        fans        = 2,					// 对方已关注本人
        /// <summary>
        /// friend is 3, equal to attention | fans, so it means both directions are set.
        /// </summary>
        friend      = 3						// 双方互相关注
    }

    /// <summary>
    /// 聊天频道
    /// </summary>
    public enum ChatType { 
        show,					            // 喊话
        sneer,					            // 嘲讽
        /// <summary>
        /// Count stays last so it equals the number of channels, 2.
        /// </summary>
        Count,					            // 总数
    };

    /// <summary>
    /// 资源产量
    /// </summary>
    public enum ProductType : int {
        Food = 0,
        Salt = 1,
        Pottery = 2,
        Silk = 3,
        Tax = 4,
        Soldier = 5,
        Wood = 6,
        Iron = 7,
        Jade = 8,
        /// <summary>
        /// Explicit values are fixed; reordering members leaves their numbers unchanged.
        /// </summary>
        Paper = 9
    };

    /// <summary>
    /// 关卡种类
    /// </summary>
    public enum StageType : int {
        /// <summary>
        /// 战役关卡
        /// </summary>
        Challenge = 1,
        /// <summary>
        /// 征战关卡
        /// </summary>
        Melee = 2,
        /// <summary>
        /// 所有关卡
        /// </summary>
        All = 3,
        Special = 4,
        normal = 5,
        elite = 6,
        mission = 7,
        player = 8,
    }

    /// <summary>
    /// 排行榜种类
    /// </summary>
    public enum RankType : int {
        /// <summary>
        /// 无
        /// </summary>
        None        = 0,
        /// <summary>
        /// 沙场
        /// </summary>
        Competition = 1,
        /// <summary>
        /// 财富
        /// </summary>
        Money       = 2,
        /// <summary>
        /// 粮草
        /// </summary>
        Food        = 3,
        /// <summary>
        /// 名望
        /// </summary>
        Composite   = 4,
        /// <summary>
        /// 战力
        /// </summary>
        Fighting    = 5,
        /// <summary>
        /// 等级
        /// </summary>
        Level       = 6,
    }

    /// <summary>
    /// 谣言模式
    /// </summary>
    public enum RandomWarMode {
        /// <summary>
        /// 请选择传谣
        /// </summary>
        select,
        
        /// <summary>
        /// 谣言的结果
        /// </summary>
        result,
    }

    /// <summary>
    /// 兵种类型
    /// </summary>
    public enum SoldierType : int {
        sword     = 0,
        arrow      = 1,
        lance      = 2,
        hussar     = 3,
        catapult   = 4,
        /// <summary>
        /// Num stays last so it equals the number of types, 5.
        /// </summary>
        Num,
    };

    public enum SoldierTypeDetail : int {
        /// <summary>
        /// 刀盾
        /// </summary>
        DaoDun = 0,
        /// <summary>
        /// 藤甲
        /// </summary>
        TengJia = 1,
        /// <summary>
        /// 弓箭
        /// </summary>
        GongJian = 2,
        /// <summary>
        /// 骑射
        /// </summary>
        QiXie = 3,
        /// <summary>
        /// 长戟
        /// </summary>
        ChangJi = 4,
        /// <summary>
        /// 短锤
        /// </summary>
        DuanChui = 5,
        /// <summary>
        /// 骑兵
        /// </summary>
        QiBing = 6,
        /// <summary>
        /// 兽骑
        /// </summary>
        ShouQi = 7,
        /// <summary>
        /// 刀矢拒
        /// </summary>
        DaoShi = 8,
        /// <summary>
        /// 戈戟拒
        /// </summary>
        GeJi = 9,
        /// <summary>
        /// Num equals the number of detailed types; update it when a member is added.
        /// </summary>
        Num = 10
    };

    /// <summary>
    /// 观察模式
    /// </summary>
    public enum WatchMode {
        /// <summary>
        /// 无效模式
        /// </summary>
        none,
        
        /// <summary>
        /// 刺探好友
        /// </summary>
        friend,
        
        /// <summary>
        /// 刺探本人
        /// </summary>
        prey,
    }
}
