using System;

namespace elnovik
{
	public class GameState : cslib.State
	{
		/// <summary>
		/// Count follows the last real state and can serve as the number of states.
		/// </summary>
		public enum Type
		{
			none,
			login,		//登录
			roleSelect,	//角色选择
			manor,		//大地图 & 我的庄园
			lobby,		//大厅（进入战场）
			battle,		//战斗中
			mission,	//进入关卡
			domain,		//占领争夺
            school,     //科技院
            randomWar,  //随机战场
            practice,   //修行之路
            pvp,        //pvp竞技场
            Count
        }
	}
}
