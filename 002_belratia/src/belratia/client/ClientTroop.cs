using System.Collections.Generic;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
	/// <summary>
	/// Client side of a troop. It adds scene models, animations and melee-frame colouring on top of
	/// the shared Troop rules.
	/// </summary>
	public class ClientTroop : Troop
	{
		/// <summary>
		/// Written by GsBattle from the server's SyncManualOperate message. This class only stores
		/// it.
		/// </summary>
		public bool manualOperate;

		public ClientTroop( ClientBattle _battle, ClientGarrison _garrison )
			: base( _battle, _garrison )
		{ }

		/// <summary>
		/// These properties narrow base members to client types with "as", so a base object of
		/// another type reads as null.
		/// </summary>
		public new ClientAccount account { get { return base.account as ClientAccount; } }
		public new ClientTroop opponent { get { return base.opponent as ClientTroop; } }
		public new Group leaderGroup { get { return base.leaderGroup as Group; } }

		/// <summary>
		/// Makes the base troop fill its groups with client Groups, which the narrowing casts in
		/// this file depend on.
		/// </summary>
		protected override Troop.Group NewGroup( int index ) { return new Group( this, index ); }

		public void Update()
		{
			foreach( Group group in validGroups ) group.Update();
		}

		/// <summary>
		/// Tints each alive group's melee frame by its impact against its melee target. An impact
		/// of 1 shows normal, above 1 shows good, below 1 shows bad.
		/// </summary>
		public void RefreshMeleeFrame()
		{
			GsBattle gsBattle = Client.instance.gsBattle;
			MeleeFrame meleeFrame = gsBattle.bc_meleeFrame.GetComponent<MeleeFrame>();
			foreach( Group myGroup in aliveGroups )
			{
				Group young = myGroup.FindMeleeTarget() as Group;
				if( young == null ) return;

				float impact = Battle.CalcImpact( myGroup.hero, young.hero );
				// Math.IsZero(1 - impact) treats values within float rounding of 1 as exactly 1.
				if( Math.IsZero( 1 - impact ) )
					myGroup.MeleeFrame.renderer.material.SetColor( "_Color", meleeFrame.colorNormal );
				else if( impact > 1 )
					myGroup.MeleeFrame.renderer.material.SetColor( "_Color", meleeFrame.colorGood );
				else
					myGroup.MeleeFrame.renderer.material.SetColor( "_Color", meleeFrame.colorBad );
			}
		}

		/// <summary>
		/// Relation buffs of the leader's hero, keyed by buff id. When a buff id repeats, the first
		/// relation's icon and name are kept.
		/// </summary>
		public Dictionary<string, RelationShow> RelationBuffWhenChallenge
		{
			get
			{
				Dictionary<string, RelationShow> dict = new Dictionary<string, RelationShow>();
				RelationShow show;
				foreach( HeroRelation relation in leaderGroup.hero.ActiveRelations )
				{
					if( !dict.ContainsKey( relation.buff ) ) {
						show = new RelationShow ();
						show.BuffID = relation.buff;
						show.IconName = relation.icon;
						show.RelationName = UITextLib.Text (relation.name);
						dict.Add( relation.buff, show );
					}
				}
				return dict;
			}
		}

		/// <summary>
		/// Like RelationBuffWhenChallenge, but it covers every valid group and keeps only
		/// Melee-rule relations. The first occurrence in group order wins.
		/// </summary>
		public Dictionary<string, RelationShow> RelationBuffWhenMelle
		{
			get
			{
				Dictionary<string, RelationShow> dict = new Dictionary<string, RelationShow>();
				RelationShow show;
				foreach( Troop.Group group in validGroups )
				{
					foreach( HeroRelation relation in group.hero.ActiveRelations )
					{
						if( relation.rule == HeroRelation.Rule.battle && !dict.ContainsKey( relation.buff ) ) {
							show = new RelationShow ();
							show.BuffID = relation.buff;
							show.IconName = relation.icon;
							show.RelationName = UITextLib.Text (relation.name);
							dict.Add( relation.buff, show );
						}
					}
				}
				return dict;
			}
		}

		/// <summary>
		/// Client group. It owns the scene nodes and, in melee, one Entity per visible model, with
		/// the hero at index 0.
		/// </summary>
		public class Group : Troop.Group
		{
			private List<Entity> entities;

			public Group( ClientTroop _owner, int _index )
				: base( _owner, _index )
			{
				// Created in the constructor so Update can read it before any nodes exist.
				ScaleController = new ScaleController ();
			}

			public ClientTroop owner { get { return base.owner as ClientTroop; } }
			public new ClientHero hero { get { return base.hero as ClientHero; } }

			public ScaleController ScaleController{ get;private set; }
			public GameObject rootNode { get; private set; }
			public GameObject scaleNode { get; private set; }
			public GameObject camNode { get; private set; }
			public HeroNode BattleNodes{ get; private set; }
			public GameObject MeleeFrame { get; private set; }

			/// <summary>
			/// With one model left, the group is movable only if that model has no bullet weapon.
			/// Otherwise only the ranged groups, arrow and catapult, are movable.
			/// </summary>
			public bool Moveable
			{
				get
				{
					// Reads entities, which only CreateEntities_Melee creates, so this needs melee
					// mode.
					if( AliveEntityNum == 1 )
					{
						SoldierWeapon weapon = entities[0].gameObject.GetComponent<SoldierWeapon>();
						return weapon == null || weapon.bulletPrefab == null;
					}

					switch( hero.soldierTemplate.type )
					{
						case SoldierType.arrow:
						case SoldierType.catapult:
							return true;
						default:
							return false;
					}
				}
			}

			/// <summary>
			/// Share of models still shown, from lifeRatio. For example, 0.5 of 8 entities gives 4.
			/// </summary>
			public int AliveEntityNum { get { return Math.WideInt( lifeRatio * entities.Count ); } }

			#region CreateEntities

			/// <summary>
			/// Challenge mode builds only the hero and leaves entities unset. The hero goes under
			/// scaleNode so ScaleController scaling applies.
			/// </summary>
			public void CreateEntities_Challenge( Transform stand, Transform look )
			{
				CreateCommonNodes();

				rootNode.transform.position = stand.position;
				rootNode.transform.LookAt( look );
				Wobble wobb = rootNode.AddComponent<Wobble>();
				wobb.troopGroup = this;

				// The hero is created at the origin and then reparented. Its local transform is
				// reset so it stands at rootNode's point, facing the look target.
				hero.CreateInstance( Vector3.zero );
				hero.gameObject.transform.parent = scaleNode.transform;
				hero.gameObject.transform.localPosition = Vector3.zero;
				hero.gameObject.transform.localRotation = Quaternion.identity;

				GsBattle gsBattle = Client.instance.gsBattle;
				WobbleCommander commander = gsBattle.bc_wobble.GetComponent<WobbleCommander>();
				// Registering with WobbleCommander is what lets the rush and retreat steps move
				// this group.
				commander.wobblers.Add( rootNode.GetComponent<Wobble>() );
			}

			/// <summary>
			/// Melee mode builds the hero plus soldier models, laid out on the "square" formation
			/// under a scaled root.
			/// </summary>
			public void CreateEntities_Melee( Transform stand, Transform look )
			{
				CreateCommonNodes();

				rootNode.transform.position = stand.position;
				rootNode.transform.LookAt( look );
				BattleNodes = rootNode.AddComponent<HeroNode>();

				GsBattle gsBattle = Client.instance.gsBattle;
				string flabName = owner == owner.battle.troopA ? "C_fanggeA" + index : "C_fanggeB" + index;
				// The frame child named for this side and index must exist, or FindChild returns
				// null and .gameObject throws.
				MeleeFrame = gsBattle.bc_meleeFrame.transform.FindChild( flabName ).gameObject;

				// Formation scale is applied on scaleRoot, so the ScaleController value on
				// scaleNode multiplies on top of it.
				float scale = _XmlSet.Instance.formationSet.param.scale;
				GameObject scaleRoot = new GameObject();
				scaleRoot.transform.parent = scaleNode.transform;
				scaleRoot.transform.localPosition = Vector3.zero;
				scaleRoot.transform.localRotation = Quaternion.identity;
				scaleRoot.transform.localScale = new Vector3( scale, scale, scale );

				entities = new List<Entity>();

				// 加Hero建模
				hero.CreateInstance( Vector3.zero );
				// The hero must stay at index 0. The hero/soldier PlayAni overloads start soldiers
				// at index 1.
				Entity heroEntity = new Entity();
				heroEntity.gameObject = hero.gameObject;
				heroEntity.BattleNodes = hero.BattleNodes;
				entities.Add( heroEntity );

				// The view count includes the hero, since soldier creation starts at 1. The
				// formation must have at least this many positions.
				int num = _XmlSet.Instance.formationSet.GetViewNum( Math.WideInt( soldierMax ) );
				for( int entityIndex = 1; entityIndex < num; entityIndex++ )
				{
					Entity entity = new Entity();
					GameObject prefab = PrefabManager.instance.Query( "Soldier/" + hero.soldierTemplate.prefab );
					entity.gameObject = UnityEngine.Object.Instantiate( prefab ) as GameObject;
					entity.BattleNodes = entity.gameObject.AddComponent<HeroNode>();
					entities.Add( entity );
				}

				FormationSet.Formation formation = _XmlSet.Instance.formationSet.formations["square"];
				for( int entityIndex = 0; entityIndex < num; entityIndex++ )
				{
					Entity entity = entities[entityIndex];
					entity.gameObject.transform.parent = scaleRoot.transform;
					// Formation positions are 2D; their y is used as local z on the ground plane.
					entity.gameObject.transform.localPosition = new Vector3( formation.positions[entityIndex].x, 0, formation.positions[entityIndex].y );
					entity.gameObject.transform.localRotation = new Quaternion();
				}
			}

			/// <summary>
			/// Both nodes follow rootNode. camNode sits 2.2 up and 3 forward, turned -50 degrees
			/// about Y.
			/// </summary>
			private void CreateCommonNodes()
			{
				rootNode = new GameObject();
				scaleNode = new GameObject();
				scaleNode.transform.parent = rootNode.transform;
				scaleNode.transform.localPosition = Vector3.zero;
				scaleNode.transform.localRotation = Quaternion.identity;
				camNode = new GameObject( "camPos" );
				camNode.transform.parent = rootNode.transform;
				camNode.transform.localPosition = new Vector3( 0, 2.2f, 3 );
				camNode.transform.localRotation = Quaternion.Euler( 0, -50f, 0 );
			}

			#endregion

			/// <summary>
			/// Spreads attackers over the defender's alive models, counted from the far end. With
			/// 10 attackers and 5 alive defenders, attacker 4 gives 4/10*5 = 2, so it targets index
			/// 5-2-1 = 2. Attacker 9 gives 4, so it targets index 0.
			/// </summary>
			public void Fire( Group defenseGroup, float timer )
			{
				for( int i = 0; i < entities.Count; i++ )
				{
					// Alive entities form a prefix (see UpdateLiveStates), so the first dead one
					// ends the live run.
					if( entities[i].state == Entity.State.Dead ) break;

					int defenseEntityIndex = (int)((float)i / entities.Count * defenseGroup.AliveEntityNum);
					int inverseIndex = defenseGroup.AliveEntityNum - defenseEntityIndex - 1;

					Entity attackEntity = entities[i];
					Entity defenseEntity = defenseGroup.entities[inverseIndex];

					SoldierWeapon weapon = attackEntity.gameObject.GetComponent<SoldierWeapon>();
					if( weapon == null ) continue;

					Spirit bullet = weapon.Fire( defenseEntity.BattleNodes.body, timer );
					// The hit plays when the bullet dies. Both entities are loop-local, so each
					// closure keeps its own pair.
					if( bullet != null ) bullet.deadEvent += spirit => OnBulletDead( attackEntity, defenseEntity );
				}
			}

			/// <summary>
			/// The reaction follows impact. Close to 1 plays a normal hit, below 1 a block with
			/// attack0 and defence effects, and above 1 a strong hit. Sound and effects wait
			/// lifeDelayTime, and animations start jumpAnimationTime in.
			/// </summary>
			public void ActHurt( Group attackGroup, float lifeDelayTime, float jumpAnimationTime )
			{
				float impact = Battle.CalcImpact( attackGroup.hero, hero );
				if( Math.IsZero( 1-impact ) )
				{
					PlayAni( "hit", jumpAnimationTime );
					PlayAniQueued( "idle" );
					SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxAttack_Hor"),lifeDelayTime);
					UIMessage.instance.StartDelayCall( lifeDelayTime, () => FxLibrary.AddFx( hero.hitPos, "fxHit_Normal" ) );
				}
				else if( impact < 1 )
				{
					PlayAni( "attack0", jumpAnimationTime );
					PlayAniQueued( "idle" );
					SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxDefence"),lifeDelayTime);
					UIMessage.instance.StartDelayCall( lifeDelayTime, () => FxLibrary.AddFx( hero.hitPos, "fxDefense" ) );
				}
				else
				{
					PlayAni( "hit", jumpAnimationTime );
					PlayAniQueued( "idle" );
					SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxAttack"),lifeDelayTime);
					UIMessage.instance.StartDelayCall( lifeDelayTime, () => FxLibrary.AddFx( hero.hitPos, "fxHit" ) );
				}
			}

			/// <summary>
			/// Keeps the first AliveEntityNum entities alive and the rest dead, so alive models
			/// always come first.
			/// </summary>
			public void UpdateLiveStates( float jumpAnimationTime )
			{
				for( int i = 0; i < entities.Count; i++ )
				{
					if( i < AliveEntityNum )
					{
						if( entities[i].state == Entity.State.Dead )
						{
							// Revived models are reattached to rootNode and go back to idle.
							entities[i].gameObject.transform.parent = rootNode.transform;
							entities[i].gameObject.animation.Play( "idle" );
							entities[i].state = Entity.State.Alive;
						}
					}
					else
					{
						if( entities[i].state != Entity.State.Dead )
						{
							// Dead models are detached so later group moves leave them where they
							// fell. "lose" starts jumpAnimationTime in to line up with the hit.
							entities[i].gameObject.transform.parent = null;
							entities[i].gameObject.animation["lose"].time = jumpAnimationTime;
							entities[i].gameObject.animation.Play( "lose" );
							entities[i].state = Entity.State.Dead;
						}
					}
				}
			}

			public void LookAt( Vector3 target, bool uniform )
			{
				hero.gameObject.transform.LookAt( target );
				foreach( Entity entity in entities )
				{
					if( entity.state == Entity.State.Dead ) break;

					if( uniform ) entity.gameObject.transform.rotation = hero.gameObject.transform.rotation;
					else entity.gameObject.transform.LookAt( target );
				}
			}

			/// <summary>
			/// In Challenge mode only the hero plays. In Melee mode every alive model plays, hero
			/// included.
			/// </summary>
			public void PlayAni( string name )
			{
				switch( owner.battle.mode )
				{
					case Battle.Mode.challenge:
						hero.gameObject.animation.Play( name );
						break;
					case Battle.Mode.melee:
						for( int i = 0; i < AliveEntityNum; i++ )
						{ entities[i].gameObject.animation.Play( name ); }
						break;
				}
			}

			public void PlayAni( string name, float jumpTime )
			{
				switch( owner.battle.mode )
				{
					case Battle.Mode.challenge:
						hero.gameObject.animation[name].time = jumpTime;
						hero.gameObject.animation.Play( name );
						break;
					case Battle.Mode.melee:
						for( int i = 0; i < AliveEntityNum; i++ ){
							entities[i].gameObject.animation[name].time = jumpTime;
							entities[i].gameObject.animation.Play( name );
						}
						break;
				}
			}

			/// <summary>
			/// In Melee mode soldiers from index 1 play soldierAni. The hero plays heroAni only
			/// while the group is not dead.
			/// </summary>
			public void PlayAni( string heroAni, string soldierAni )
			{
				switch( owner.battle.mode )
				{
					case Battle.Mode.challenge:
						hero.gameObject.animation.Play( heroAni );
						break;
					case Battle.Mode.melee:
						for( int i = 1; i < AliveEntityNum; i++ )
							entities[i].gameObject.animation.Play( soldierAni );
						if( !isDead ) hero.gameObject.animation.Play( heroAni );
						break;
				}
			}

			public void PlayAni( string heroAni, string soldierAni, float jumpTime )
			{
				switch( owner.battle.mode )
				{
					case Battle.Mode.challenge:
						hero.gameObject.animation[heroAni].time = jumpTime;
						hero.gameObject.animation.Play( heroAni );
						break;
					case Battle.Mode.melee:
						for( int i = 1; i < AliveEntityNum; i++ ){
							entities[i].gameObject.animation[soldierAni].time = jumpTime;
							entities[i].gameObject.animation.Play( soldierAni );
						}
						if( !isDead ) {
							hero.gameObject.animation[heroAni].time = jumpTime;
							hero.gameObject.animation.Play( heroAni );
						}
						break;
				}
			}

			/// <summary>
			/// Queues behind the current clip, so the clip started just before finishes first.
			/// </summary>
			public void PlayAniQueued( string name )
			{
				switch( owner.battle.mode )
				{
					case Battle.Mode.challenge:
						hero.gameObject.animation.PlayQueued( name );
						break;
					case Battle.Mode.melee:
						for( int i = 0; i < AliveEntityNum; i++ )
						{ entities[i].gameObject.animation.PlayQueued( name ); }
						break;
				}
			}

			/// <summary>
			/// Shows a chat line over living groups. The calling group picks from its own pair of
			/// sets, the others from theirs, chosen by happy.
			/// </summary>
			public void TeammateTalk( bool happy, float time )
			{
				string[] noseS = new string[] { "cool！", "niu B", ":)", "\\^o^/ " };
				string[] niuS = new string[] { "fuck~", "shit~", ":-o", "o_O" };
				string[] fakeS = new string[] { ":-)", "B-)" };
				string[] realS = new string[] { "XD", ":'-(" };

				foreach( Group group in owner.validGroups )
				{
					if( group.isDead ) continue;
					if( Math.Random() < 0.5f ) return;
					string[] records =group == this ? (happy ? fakeS : realS) : (happy ? noseS : niuS);
					string record = records[Math.Random( records.Length )];
					group.hero.uiState.ShowChat( record, time );
				}
			}

			/// <summary>
			/// Runs every frame through ClientTroop.Update. scaleNode stays null until a
			/// CreateEntities method runs.
			/// </summary>
			public void Update()
			{
				this.ScaleController.Update ();
				float value = this.ScaleController.Value;
				if (this.scaleNode != null)
					this.scaleNode.transform.localScale = new Vector3 (value, value, value);
			}

			private void OnBulletDead( Entity attackEntity, Entity defenseEntity )
			{
				SoldierWeapon weapon = attackEntity.gameObject.GetComponent<SoldierWeapon>();
				if( weapon == null ) return;
				weapon.Hit( defenseEntity.BattleNodes.body );
			}

			/// <summary>
			/// One visible model. Its state is kept by UpdateLiveStates.
			/// </summary>
			public class Entity
			{
				#region State

				public enum State { Alive, Dead }

				public GameObject gameObject;
				public State state;
				public HeroNode BattleNodes{ get; set; }

				#endregion
			}
		}
	}
	public class RelationShow
	{
		public string BuffID{ get;set;}
		public string RelationName{get;set;}
		public string IconName{get;set;}
	}
}
