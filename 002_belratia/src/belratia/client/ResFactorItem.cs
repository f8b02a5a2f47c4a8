namespace belratia.client {
	using elnovik.excel;
	using System;
	using UnityEngine;

	/**
	 * 资源获取因素
	 */
	public class ResFactorItem {
		/// <summary>
		/// _num equals the number of types before it and is not a type itself.
		/// </summary>
		public enum Type {
			money,	// 钱
			food,	// 粮
			wood,	// 木材
			deposit,// 存银
			accountExp,	// 君主经验值
			heroExp,	// 武将经验值
			material,	// 物品
			hero,      // 武将
			building,	// 建筑物
			prosperity,	// 城镇繁荣度
			loyalty,	// 城镇忠诚度
			heroNum,    // 君主下属武将数量
			soldierNum,	//士兵数量
			buildingNum, //建筑物数量
			buildingLevelSum, // 所有建筑物等级总和
			march, // 援助武将数量
			spaceLand, //空地数量
			attention, //当前关注
			friend, //好友数量
			mission,//任务状态
			fightpoint,	//国战积分
			randomWar,//随机战
			prestigeExp,//声望分累计
			AssistTimes,//帮助次数
			RobTimes,//抢夺次数
			AgainstToken,//复仇令次数
			Action,//行动力
			Equip,//装备
			Reap,//收获
			_num
		};

		public ResFactorItem.Type type;
		public string id;
		public int num;
		public int holdNum;
		public float chance;

		/// <summary>
		/// chance defaults to 1.
		/// </summary>
		public ResFactorItem(Type _resType, string _id, int _num, int _holdNum, float _chance = 1) {
			type = _resType;
			id = _id;
			num = _num;
			holdNum = _holdNum;
			chance = _chance;
		}

		/// <summary>
		/// Only a chance below 1 marks the item as random; 1 or more counts as certain.
		/// </summary>
		public bool random {
			get { return chance < 1; }
		}
	}
}
