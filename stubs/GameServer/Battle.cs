// Stand-in for the game server's battle: it builds the two troops of a stage battle with the shared model (elnovik Account,
// Hero, Garrison, Troop, Battle) from the stored garrison and the stage's heroes, fights them out when the client is ready, and
// sends what the client's battle states play: battle(14) Stage, Fighter, Ready, State, the challenge's and the melee's bouts,
// their results and Result. The model holds no damage rule of its own: a bout takes from its target the host's attack, times
// the soldiers' impact (Battle.CalcImpact) and the morale factors, less the target's defense, at least 1; a melee bout does so
// for each soldier the host still has, in tenths.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using Hero = elnovik.Hero;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class Server
	{
		partial class Session
		{
			public StageBattle battle;
		}

		/// <summary>
		/// The account the stage's heroes fight for in a battle.
		/// </summary>
		public const uint StageAccountId = 1000000;

		/// <summary>
		/// An account of the shared model, as the battle needs it: heroes at their levels and garrisons.
		/// </summary>
		public class Side : Account
		{
			public Side(uint id) : base(id) { }

			protected override void Query(Dictionary<int, List<object>> dict) { }

			public Hero Add(string heroID, int level)
			{
				Hero hero = new Hero(this, heroID);
				hero.level = level;
				_AddHero(hero);
				return hero;
			}

			public void Add(Garrison garrison)
			{
				_AddGarrison(garrison);
			}
		}

		/// <summary>
		/// A stage battle of the shared model: troop A is the player's garrison, troop B the stage's heroes.
		/// </summary>
		public class StageBattle : elnovik.Battle
		{
			public readonly string stageID;
			public readonly Stage stage;
			/// <summary>
			/// Runs once the result is known: whether the player won and the fight points.
			/// </summary>
			public Action<bool, int> finished;
			public bool started;
			/// <summary>
			/// The player chose to play the bouts by hand.
			/// </summary>
			public bool manual;

			public StageBattle(string _stageID, Garrison player, Garrison enemy)
			{
				stageID = _stageID;
				stage = _ExcelSet.Instance.stage.Items[stageID];
				stateDriver.Set((int)State.Type.Challenge, new State());
				stateDriver.Set((int)State.Type.Melee, new State());
				troopA = new Troop(this, player);
				troopB = new Troop(this, enemy);
			}

			public Garrison garrisonA
			{
				get { return troopA.garrison; }
			}
		}

		/// <summary>
		/// Starts the stage's battle for the session's account with its garrison at encounterGarrisonID (or, with no hero there,
		/// its leading hero, as in the newbie battle, battleParam.stage.newbie01) against the stage's heroes, levelUp levels above their own.
		/// finished runs with the outcome.
		/// </summary>
		void StartBattle(ServerPeer peer, Session session, string stageID, Action<bool, int> finished, int levelUp = 0)
		{
			StoredAccount account = session.account;
			account.LoadMilitary();
			int key = Convert.ToInt32(account[Account.SyncKey.encounterGarrisonID]);
			StoredGarrison stored = account.garrisons[key];
			string lead = (string)account[Account.SyncKey.leadingRole];
			if (stored.heroes.All(h => h == null) && lead != null && account.heroes.ContainsKey(lead))
			{
				// No hero set yet (the newbie battle): the account's leading hero fights with the soldiers it leads.
				stored.heroes[0] = lead;
				stored.soldiers[0] = (int)new Side(account.id).Add(lead, Convert.ToInt32(account.heroes[lead][(byte)Hero.SyncKey.level])).soldierLead;
				SendGarrison(peer, account, key);
			}

			Garrison garrisonA = ModelGarrison(account, key);

			Stage stage = _ExcelSet.Instance.stage.Items[stageID];
			Side enemy = new Side(StageAccountId);
			Garrison garrisonB = new Garrison(enemy, 0);
			for (int i = 0; i < Garrison.maxHeroNum; i++)
			{
				if (stage.heroes[i] != null)
				{
					Hero hero = enemy.Add(stage.heroes[i], _ExcelSet.Instance.hero.Items[stage.heroes[i]].level + levelUp);
					garrisonB.groups[i].heroID = hero.id;
					garrisonB.groups[i].soldier = (int)hero.soldierLead;
				}
			}
			enemy.Add(garrisonB);
			StartBattle(peer, session, stageID, garrisonA, garrisonB, _ExcelSet.Instance.hero.Items[stage.heroes[0]].name, finished);
		}

		/// <summary>
		/// Starts a battle of garrison A, the session's account's, against garrison B, whose account is named nicknameB: the client goes to
		/// the battle state and loads the stage (battle(14) Stage), then gets B's account, heroes and garrison, and the fighters.
		/// </summary>
		void StartBattle(ServerPeer peer, Session session, string stageID, Garrison garrisonA, Garrison garrisonB, string nicknameB, Action<bool, int> finished)
		{
			session.battle = new StageBattle(stageID, garrisonA, garrisonB) { finished = finished };
			peer.Send((byte)S2C.gameState, new Dictionary<byte, object> { { 0, (int)elnovik.GameState.Type.battle } });
			SendBattle(peer, S2CBattle.Stage, stageID);
			peer.Send((byte)S2C.account, new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)garrisonB.owner.id },
				{ (byte)Account.SyncKey.nickname, nicknameB } });
			foreach (Garrison.Group group in garrisonB.groups.Where(g => g.hero != null))
			{
				Dictionary<byte, object> hero = new Dictionary<byte, object> { { (byte)Hero.SyncKey.account, (int)garrisonB.owner.id }, { (byte)Hero.SyncKey.id, group.heroID } };
				for (Hero.SyncKey k = Hero.SyncKey.Start; k < Hero.SyncKey.Count; k++)
				{
					hero[(byte)k] = 0;
				}
				hero[(byte)Hero.SyncKey.level] = group.hero.level;
				peer.Send((byte)S2C.hero, hero);
			}
			SendGarrison(peer, garrisonB);
			peer.Send((byte)S2C.battle, new Dictionary<byte, object> { { (byte)BattleRequestCode.Code, (int)S2CBattle.Fighter },
				{ (byte)BattleRequestCode.AId, garrisonA.owner.id }, { (byte)BattleRequestCode.AGarrisonIndex, garrisonA.key },
				{ (byte)BattleRequestCode.BId, garrisonB.owner.id }, { (byte)BattleRequestCode.BGarrisonIndex, garrisonB.key } });
		}

		/// <summary>
		/// garrison(6) sync of a garrison of the shared model, as the battle fights it.
		/// </summary>
		static void SendGarrison(ServerPeer peer, Garrison garrison)
		{
			Dictionary<byte, object> message = new Dictionary<byte, object> {
				{ (byte)S2CGarrison.Account, (int)garrison.owner.id }, { (byte)S2CGarrison.Mode, (int)S2CGarrison.sync }, { (byte)S2CGarrison.Location, garrison.key },
				{ (byte)ParameterCode.S2CAccount.Key.FreeSoldier, 0 }, { (byte)ParameterCode.S2CAccount.Key.SelfGarrisonSelfMasterPos, garrison.masterPos } };
			byte index = (byte)ParameterCode.S2CAccount.Key.SelfGarrisonPos;
			foreach (Garrison.Group group in garrison.groups)
			{
				message[index++] = group.heroID;
				message[index++] = group.soldier;
			}
			peer.Send((byte)S2C.garrison, message);
		}

		/// <summary>
		/// The account's stored garrison at key as a garrison of the shared model, its heroes at their levels.
		/// </summary>
		static Garrison ModelGarrison(StoredAccount account, int key)
		{
			StoredGarrison stored = account.garrisons[key];
			Side side = new Side(account.id);
			Garrison garrison = new Garrison(side, key) { masterPos = stored.masterPos };
			for (int i = 0; i < Garrison.maxHeroNum; i++)
			{
				if (stored.heroes[i] != null)
				{
					side.Add(stored.heroes[i], Convert.ToInt32(account.heroes[stored.heroes[i]][(byte)Hero.SyncKey.level]));
					garrison.groups[i].heroID = stored.heroes[i];
					garrison.groups[i].soldier = stored.soldiers[i];
				}
			}
			side.Add(garrison);
			return garrison;
		}

		static void SendBattle(ServerPeer peer, S2CBattle code, params object[] values)
		{
			Dictionary<byte, object> message = new Dictionary<byte, object> { { (byte)BattleRequestCode.Code, (int)code } };
			for (int i = 0; i < values.Length; i++)
			{
				message[(byte)(i + 1)] = values[i];
			}
			peer.Send((byte)S2C.battle, message);
		}

		/// <summary>
		/// battle(5) {0:C2SBattle}: Ready fights the battle out; a chat line, a QTE, a stake and manual mode are answered as the
		/// client's states read them; Escape gives up the battle.
		/// </summary>
		[Request(C2S.battle)]
		void BattleRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StageBattle battle = session.battle;
			if (battle == null)
			{
				Log.WriteLine("battle(5): no battle");
				return;
			}
			switch ((C2SBattle)(int)parameters[0])
			{
			case C2SBattle.Ready:
				if (!battle.started)
				{
					battle.started = true;
					Fight(peer, session, battle);
				}
				break;
			case C2SBattle.Chat:
				SendBattle(peer, S2CBattle.ChatResult, "battle_Chat_" + (ChatType)(int)parameters[1], true);
				break;
			case C2SBattle.Qte:
				SendBattle(peer, S2CBattle.QteResult, true);
				break;
			case C2SBattle.Stake:
				SendBattle(peer, S2CBattle.StakeResult, (int)parameters[1], true, (int)Grade((float)parameters[2], (float)parameters[3]));
				break;
			case C2SBattle.Manual:
				battle.manual = (bool)parameters[1];
				SendBattle(peer, S2CBattle.Manual, battle.manual);
				break;
			case C2SBattle.Escape:
				End(peer, session, false, 0);
				break;
			}
		}

		/// <summary>
		/// How close a stake came to the time it was wanted at, by the battle parameters' ranges.
		/// </summary>
		static OperateGrade Grade(float time, float desired)
		{
			elnovik.xml.BattleParam.StakeGrade grade = elnovik.xml._XmlSet.Instance.battleParam.stakeGrade;
			float off = Math.Abs(time - desired);
			return off <= grade.perfectRange ? OperateGrade.perfect : off <= grade.greatRange ? OperateGrade.great : OperateGrade.normal;
		}

		/// <summary>
		/// Both troops ready and the player's choice of mode, the challenge of the two leaders (a QTE, then bouts with stakes), then for a stage that is not a challenge only the melee of all
		/// groups, then the result. The outcome is reckoned at once; the client gets it step by step (Play).
		/// </summary>
		void Fight(ServerPeer peer, Session session, StageBattle battle)
		{
			List<Action> script = new List<Action>();
			script.Add(() => SendBattle(peer, S2CBattle.Ready, true));
			script.Add(() => SendBattle(peer, S2CBattle.Ready, false));
			// The choice of manual or automatic mode, for a few steps.
			script.Add(() => SendBattle(peer, S2CBattle.AskChat));
			script.Add(() => { });
			script.Add(() => { });
			script.Add(() => SendBattle(peer, S2CBattle.State, (int)elnovik.Battle.State.Type.Challenge));
			script.Add(() => SendBattle(peer, S2CBattle.InitChallenge, true));
			// A QTE for the leader: a tap, then a horizontal swipe.
			script.Add(() => SendBattle(peer, S2CBattle.AskQte, (int)GestureType.press, 1, (int)GestureType.horizontal, 1));
			battle.ChangeState(elnovik.Battle.State.Type.Challenge);
			battle.Update(0);
			battle.troopA.OnBoutReset();
			battle.troopB.OnBoutReset();
			Troop.Group a = battle.troopA.leaderGroup, b = battle.troopB.leaderGroup;
			for (int i = 0; i < battle.stage.challengeBout * 2 && !a.isDead && !b.isDead; i++)
			{
				Troop.Group host = i % 2 == 0 ? a : b, target = i % 2 == 0 ? b : a;
				int bout = i;
				script.Add(() => SendBattle(peer, S2CBattle.StartBout, bout));
				script.Add(Bout(peer, S2CBattle.Bout, host, target));
				// The stake of the bout, at the middle of the attack's time; the player's answer is graded against it.
				elnovik.xml.BattleParam.StakeGrade stake = elnovik.xml._XmlSet.Instance.battleParam.stakeGrade;
				script.Add(() => SendBattle(peer, S2CBattle.AskStake, (stake.attackTimeMin + stake.attackTimeMax) / 2));
				script.Add(() => { });
				target.life = Math.Max(0, target.life - Damage(host, target, host.hero.attack));
				script.Add(Lives(peer, S2CBattle.Bout, new[] { a, b }));
			}
			bool challengeWon = b.isDead || (!a.isDead && a.lifeRatio >= b.lifeRatio);
			// The challenge's ending waits for its result only a moment.
			script.Add(() =>
			{
				SendBattle(peer, S2CBattle.State, (int)elnovik.Battle.State.Type.ChallengeFinalized);
				SendBattle(peer, S2CBattle.ChallengeResult, challengeWon);
			});
			bool won = challengeWon;
			float kept = a.lifeRatio;
			if (battle.stage.type != StageType.Challenge)
			{
				script.Add(() => SendBattle(peer, S2CBattle.State, (int)elnovik.Battle.State.Type.Melee));
				script.Add(() => SendBattle(peer, S2CBattle.Morale, battle.troopA.morale, battle.troopB.morale));
				battle.ChangeState(elnovik.Battle.State.Type.Melee);
				battle.Update(0);
				battle.troopA.OnBoutReset();
				battle.troopB.OnBoutReset();
				for (int round = 0; round < battle.stage.challengeBout && battle.troopA.aliveGroups.Any() && battle.troopB.aliveGroups.Any(); round++)
				{
					foreach (Troop.Group host in battle.troopA.aliveGroups.Concat(battle.troopB.aliveGroups).ToList())
					{
						Troop.Group target = host.FindMeleeTarget();
						if (host.isDead || target == null)
						{
							continue;
						}
						script.Add(Bout(peer, S2CBattle.SkillBout, host, target));
						target.life = Math.Max(0, target.life - host.soldier / 10 * Damage(host, target, host.hero.attack));
						script.Add(Lives(peer, S2CBattle.SkillBout, battle.troopA.validGroups.Concat(battle.troopB.validGroups)));
					}
				}
				won = battle.troopA.soldier / Math.Max(1, battle.troopA.soldierMax) >= battle.troopB.soldier / Math.Max(1, battle.troopB.soldierMax);
				kept = battle.troopA.soldier / Math.Max(1, battle.troopA.soldierMax);
				bool meleeWon = won;
				script.Add(() => SendBattle(peer, S2CBattle.MeleeResult, meleeWon));
				script.Add(() => SendBattle(peer, S2CBattle.State, (int)elnovik.Battle.State.Type.Ending));
			}
			// The stars: a win, the leader's challenge won, and half of what the player fought with kept.
			int fightPoint = won ? 1 | (challengeWon ? 2 : 0) | (kept >= 0.5f ? 4 : 0) : 0;
			script.Add(() => End(peer, session, won, fightPoint));
			Play(session, battle, script);
		}

		/// <summary>
		/// Each step of the battle a moment after the last, as a battle takes its time, while it is the session's battle.
		/// </summary>
		public int stepMilliseconds = 100;

		void Play(Session session, StageBattle battle, List<Action> script)
		{
			System.Threading.Tasks.Task.Run(async () =>
			{
				foreach (Action step in script)
				{
					await System.Threading.Tasks.Task.Delay(stepMilliseconds);
					lock (sync)
					{
						if (session.battle != battle)
						{
							return;
						}
						try
						{
							step();
						}
						catch (Exception e)
						{
							Log.WriteLine("battle step failed: {0}", e);
							return;
						}
					}
				}
			});
		}

		/// <summary>
		/// What a bout's host takes from its target's life: the attack by the soldiers' impact and the troop's morale, less
		/// the target's defense by its morale; at least 1.
		/// </summary>
		public static float Damage(Troop.Group host, Troop.Group target, float attack)
		{
			float hit = attack * elnovik.Battle.CalcImpact(host.hero, target.hero) * elnovik.Battle.CalcMoraleAttackFactor(host.owner, target.owner)
				- target.hero.defense * elnovik.Battle.CalcMoraleDefenseFactor(target.owner, host.owner);
			return Math.Max(1f, hit);
		}

		// The host plays its attack at the target, which answers with its defense (the packs of Battle.Bout.Unit).
		static Action Bout(ServerPeer peer, S2CBattle code, Troop.Group host, Troop.Group target)
		{
			int hostPack = host.globalIndex << elnovik.Battle.Bout.Unit.packShift | SkillTree.attackPos;
			int targetPack = target.globalIndex << elnovik.Battle.Bout.Unit.packShift | SkillTree.defensePos;
			return () => SendBattle(peer, code, (int)BoutDataType.action, hostPack, targetPack);
		}

		// The life of each group given, by its battle key: a challenge bout's two leaders (the client writes any own group's life on the
		// leader), a melee bout's every group with a hero.
		static Action Lives(ServerPeer peer, S2CBattle code, IEnumerable<Troop.Group> groups)
		{
			Dictionary<byte, object> message = new Dictionary<byte, object> { { 0, (int)code }, { 1, (int)BoutDataType.life } };
			foreach (Troop.Group group in groups)
			{
				message[(byte)(2 + group.globalIndex)] = group.life;
			}
			return () => peer.Send((byte)S2C.battle, message);
		}

		/// <summary>
		/// The battle's end: Result {SelfWin, FightPoint, and for a win the reward pack and the roll of each of its items}, then
		/// back to the state the account was in.
		/// </summary>
		void End(ServerPeer peer, Session session, bool won, int fightPoint)
		{
			StageBattle battle = session.battle;
			session.battle = null;
			Dictionary<byte, object> message = new Dictionary<byte, object> { { (byte)BattleRequestCode.Code, (int)S2CBattle.Result },
				{ (byte)BattleRequestCode.SelfWin, won }, { (byte)BattleRequestCode.FightPoint, fightPoint } };
			if (won && battle.stage.rewardPack != null)
			{
				message[(byte)BattleRequestCode.StoryId] = battle.stage.rewardPack;
				List<float> rolls = new List<float>();
				for (int i = 0; i < _ExcelSet.Instance.materialGroup.Items[battle.stage.rewardPack].items.Count; i++)
				{
					rolls.Add((float)random.NextDouble());
					message[(byte)(4 + i)] = rolls[i];
				}
				Give(peer, session.account, battle.stage.rewardPack, 1, rolls);
			}
			peer.Send((byte)S2C.battle, message);
			peer.Send((byte)S2C.gameState, new Dictionary<byte, object> { { 0, session.account.gameState } });
			if (battle.finished != null)
			{
				battle.finished(won, fightPoint);
			}
		}
	}
}
