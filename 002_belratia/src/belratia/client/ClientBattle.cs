using System;
using System.Collections.Generic;
using UnityEngine;
using elnovik;
using excel = elnovik.excel;

namespace belratia.client
{
	public class ClientBattle : elnovik.Battle
	{
		public readonly float AniActionTime = 0.7f;
		//对战对象的引用
		public GsBattle gameState	{get; private set;}
		public ClientAccount account	{get{return gameState.account;}}
		public ClientBattleState finalState	{get{return base.finalState as ClientBattleState;}}
		//所有状态的引用
		public BsChallenge bsChallenge	{get{return stateDriver.Get(2) as BsChallenge;}}
		public BsMelee bsMelee			{get{return stateDriver.Get(3) as BsMelee;}}
		public BsChallengeEnding bsChallengeEnding	{get{return stateDriver.Get(4) as BsChallengeEnding;}}
		public BsMeleeEnding bsMeleeEnding	{get{return stateDriver.Get(5) as BsMeleeEnding;}}
		public SkillEffectPlayer	SkillEffectPlayer	{get; private set;}
		
		/*=== 实现 ===*/
		public ClientBattle(GsBattle _gameState)
		{
			this.gameState	= _gameState;
			this.SkillEffectPlayer = new SkillEffectPlayer();
			//设定所有状态
			stateDriver.Set(0, null);
			stateDriver.Set(1, new BsChat());
			stateDriver.Set(2, new BsChallenge());
			stateDriver.Set(3, new BsMelee());
			stateDriver.Set(4, new BsChallengeEnding());
			stateDriver.Set(5, new BsMeleeEnding());
			
			stateDriver.Switch(0);//全部状态都停止
		}
		
		public void Setup(ClientGarrison _garrisonA, ClientGarrison _garrisonB)
		{
			troopA	= new ClientTroop(this, _garrisonA);
			troopB	= new ClientTroop(this, _garrisonB);
		}
		
		//基本方法
		public override void	Start()
		{
			base.Start();
		}
		
		public override void	End()
		{
			base.End();
		}
		
		//切换状态
		public override void	ChangeState(State.Type type)
		{
			base.ChangeState(type); // 将要退下的状态是在这里结束的
		}
		
		//快捷方式 仅实现协变返回值
		public new ClientTroop troopA
		{
			get{return base.troopA as ClientTroop;}
			protected set{base.troopA = value;}
		}
		public new ClientTroop troopB
		{
			get{return base.troopB as ClientTroop;}
			protected set{base.troopB = value;}
		}
		//便捷方式
		public ClientTroop selfTroop	{get{return account==troopA.account? troopA : troopB;}}
		public ClientTroop enemyTroop	{get{return selfTroop==troopA? troopB : troopA;}}
		
		//将服务器端发来的数据包解析成我们可理解的方式
		public void ParseBout(Dictionary<byte, object> parameters, out Bout bout, out Dictionary<int, float> lives)
		{
			object content;
			// Key 1 carries the bout data type as an int; any unknown type leaves both outputs
			// null.
			switch((OperationCode.BoutDataType)(int)parameters[1])
			{
				//常规包(本地数据)
				case OperationCode.BoutDataType.action :
					lives	= null;
					bout	= new Bout(this);
					byte	start;
					// Key 2 is the host; targets follow from key 3 up to the first missing key, so
					// a gap ends the list.
					start = 2;
					bout.SetHost((int)parameters[start++]);
					while(parameters.TryGetValue(start++, out content))
						bout.AddTarget((int)content);
					break;
				//常规包(服务器端数据)
				case OperationCode.BoutDataType.life :
					bout	= null;
					lives	= new Dictionary<int, float>();
					// Keys 2 to 13 map to group indices 0 to 11, so key 5 sets lives[3]; missing
					// keys leave that group out.
					int classLength	= 2;
					for(int i = 0; i < 12; ++i)
					{
						byte offset = (byte)(i + classLength);
						if(parameters.TryGetValue(offset, out content))
							lives[i]	= (float)content;
					}
					break;
				//其它
				default :
					bout	= null;
					lives	= null;
					break;
			}
		}
		
		//显示技能名字
		public void ShowSkillsName(Bout bout)
		{
			if (!bout.Host.Skill.IsDefault)
			{
				bout.Host.Hero.uiState.ShowSkillName(UITextLib.Text(bout.Host.Skill.Template.name), 1f);
				gameState.battleUI.ShowChat(bout.Host.Hero.id, bout.Host.Skill.Template.name, bout.Host.Troop == enemyTroop);

			}
			
			foreach(Bout.Unit u in bout.Targets)
			{
				// Target skills are shown only when they are not the basic attack or defense.
				if (u.Skill != u.Hero.skillTree.attack && u.Skill != u.Hero.skillTree.defense)
				{
					u.Hero.uiState.ShowSkillName(UITextLib.Text(u.Skill.Template.name), 1f);
					gameState.battleUI.ShowChat(u.Hero.id, u.Skill.Template.name, u.Troop == enemyTroop);
				}
				
			}
		}
		
		//应用当前状况包
		public void ApplyLives(Dictionary<int, float> lives)
		{
			foreach(KeyValuePair<int, float> loop in lives)
			{
				ClientTroop.Group	group	= GetGroup(loop.Key) as ClientTroop.Group;
				group.life	= loop.Value;
			}
		}
		
		//游戏中 模拟实现 即渲染层
		public override void	Update(float deltaTime)
		{
			base.Update(deltaTime);
			
			//军团的表现由战斗决定
			//军团的表现将影响到军团间隔状态
			if(troopA != null) troopA.Update();
			if(troopB != null) troopB.Update();
			
			SkillEffectPlayer.Update();
		}
		
		/// <summary>
		/// 技能动作开始和结束
		/// </summary>
		/// <param name="bout">Bout.</param>
		public void BoutStart(Bout bout)
		{
			// Troops are ticked only for troop-mode skills limited to one bout, and before the
			// effects reset.
			if (bout.Host.Skill.Template.executeMode == excel.Skill.ExecuteMode.Troop && bout.Host.Skill.Template.eventLimit == Battle.EventLimit.Bout) {
				//军团状态(每回合开始都需要做触发施技checker) 
				troopA.OnBoutTick();
				troopB.OnBoutTick();			
			}
			
			
			ShowSkillsName(bout);						//播放技能名字说话框
			
			SkillEffectPlayer.Reset(bout);
			SkillEffectPlayer.PlayStart();
		}

		public void BoutEnd(Bout bout)
		{
			//施技效果的表现
			bout.OnSkillAction();							//最终技能的施展 与特效播放分离
			SkillEffectPlayer.PlayEnd();					//特效
		}
		

		//刷新移动框
		public void RefreshMeleeFrame(Bout bout)
		{
			// Clearing first means a self-only skill leaves the frame cleared.
			ClearMeleeFrame();
			if (bout.Host.Skill.Template.troopLimit == Battle.TroopLimit.Self)
				return;
			MeleeFrame frame = gameState.bc_meleeFrame.GetComponent<MeleeFrame>();
			float impact = Battle.CalcImpact(bout.Host.Hero, bout.FirstTarget.Hero);
			// Impact 1 (within tolerance) is normal, above 1 good, below 1 bad; for example, 1.2
			// shows colorGood.
			if (cslib.Math.IsZero(1-impact))
			{
				bout.Host.Group.MeleeFrame.renderer.material.SetColor("_Color", frame.colorNormal);
			}
			else if (impact > 1)
			{
				bout.Host.Group.MeleeFrame.renderer.material.SetColor("_Color", frame.colorGood);
			}
			else
			{
				bout.Host.Group.MeleeFrame.renderer.material.SetColor("_Color", frame.colorBad);
			}
		}
		
		public void ClearMeleeFrame()
		{
			MeleeFrame frame = gameState.bc_meleeFrame.GetComponent<MeleeFrame>();
			frame.Clear(frame.colorNormal);
		}
		
		/*=== Bout 定义 ===*/
		public class Bout : elnovik.Battle.Bout
		{
			public Bout(ClientBattle battle)
				: base(battle)
			{}
			
			/*=== 便捷方式 ===*/
			public new ClientBattle		Battle		{get{return base.Battle as ClientBattle;}}
			public new Unit				Host		{get{return base.Host as Unit;}}
			public new Unit				FirstTarget	{get{return base.FirstTarget as Unit;}}
			protected override elnovik.Battle.Bout.Unit NewUnit(int pack)
			{
				return new Unit(this, pack);
			}
			
			protected override elnovik.Battle.Bout.Unit NewUnit(elnovik.Skill skill)
			{
				return new Unit(this, skill);
			}

			//施技后根据DamageInfo为自身和目标添加buff
			public override void OnSkillAction()
			{
				// Buffs are added after the base action; the self buff goes to the host only, the
				// target buff to every target.
				base.OnSkillAction();				
				excel.Skill.DamageInfo selfdamageinfo = Host.Skill.Template.selfDamageInfo;
				excel.Skill.DamageInfo targetdamageinfo = Host.Skill.Template.targetDamageInfo;
				if(selfdamageinfo.buff != null)
				{
					Host.Hero.buffSet.Add(selfdamageinfo.buff,selfdamageinfo.buffTime);
				}
				if(targetdamageinfo.buff != null)
				{
					foreach(Unit u in Targets) 
					{
						u.Hero.buffSet.Add(targetdamageinfo.buff,targetdamageinfo.buffTime);
					}
				}
			}
			
			/*=== Bout.Unit 定义 ===*/
			public new class Unit : elnovik.Battle.Bout.Unit
			{
				public Vector3	groupPos	{get; private set;}
				public Vector3	rushPos		{get; private set;}
				
				public Unit(Bout bout, elnovik.Skill skill)
					: base(bout, skill)
				{
					Initialize();
				}
				public Unit(Bout bout, int pack)
					: base(bout, pack)
				{
					Initialize();
				}
				
				/*=== 便捷方式 ===*/
				public new Bout		Owner	{get{return base.Owner as Bout;}}
				public new ClientTroop	Troop	{get{return base.Troop as ClientTroop;}}
				public new ClientTroop.Group	Group	{get{return base.Group as ClientTroop.Group;}}
				public new ClientHero	Hero	{get{return base.Hero as ClientHero;}}
				public new ClientSkill	Skill	{get{return base.Skill as ClientSkill;}}
				public ClientBattle	Battle	{get{return Owner.Battle;}}
				
				/*=== 实现 ===*/
				private void Initialize()
				{
					//对方的配置不同
					GameObject[] groups = Troop==Battle.troopA ? Battle.gameState.bc_groupA
						: Battle.gameState.bc_groupB;
					GameObject[] rushes	= Troop==Battle.troopA ? Battle.gameState.bc_rushA
						: Battle.gameState.bc_rushB;
					
					groupPos	= groups[Group.index].transform.position;
					rushPos		= rushes[Group.index].transform.position;
				}
			}
		}
	}

	public class ClientBattleState : elnovik.Battle.State
	{	
		/// <summary>
		/// The state reaches its battle through the client singleton, not through a field set at
		/// construction.
		/// </summary>
		public GsBattle	battleState	{get{return Client.instance.gsBattle;}}
		public ClientBattle battle	{get{return battleState.battle;}}
		public ClientTroop troopA	{get{return battle.troopA;}}
		public ClientTroop troopB	{get{return battle.troopB;}}
		public BattleUI		battleUI	{get{return battleState.battleUI;}}
		public ClientAccount account	{get{return battle.account;}}
		
		public excel.Stage stageInfo	{get{return battleState.stageInfo;}}
		
		/*=== 实现 ===*/
		public ClientBattleState()
		{
		}
		
		public virtual void OnBattleMessage(Dictionary<byte, object> parameters)
		{
		}
	}
}
