// Stand-in for the game server's arena (PVP): the heroes of all accounts that may fight there, ranked by their score (the seed's
// <pvp hero score/> elements of an account, 0 for a hero without one), listed a page at a time, and a fight of the player's hero against
// another account's through the battle (Battle.cs) on the config's PVP stage; a win scores by the two heroes' ranks (PVPWinScore).
// Hero practice: a challenge road against the hero of a practice stage (the stages named Practice_*), who rises practiceLeveMul levels
// for each grade won, fought through the same battle, until the practice rewards have no grade left.
// Random war: an opponent drawn from the other accounts with heroes in their encounter garrison and no truce, fought garrison against
// garrison through the same battle on the random war stage; the competition record (the seed's <competition score win lose/>) keeps the
// score, which a fight moves by ten for each of its stars, or ten down for a loss. An appointed opponent, an avoid-war item's truce,
// and a rob after a won raid, paid with deposit once the VIP level's free robs are used.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using Hero = elnovik.Hero;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		Dictionary<string, int> pvpScores;

		/// <summary>
		/// Each hero's arena score, from the seed's pvp elements.
		/// </summary>
		public Dictionary<string, int> PVPScores
		{
			get
			{
				if (pvpScores == null)
				{
					pvpScores = seed.Where(e => e.Name == "pvp").ToDictionary(e => e.GetAttribute("hero"), e => int.Parse(e.GetAttribute("score")));
				}
				return pvpScores;
			}
		}

		/// <summary>
		/// The practice challenge under way: its stage (null when none), the grades won and whether the last fight was won.
		/// </summary>
		public string practiceStage;
		public int practiceGrade;
		public bool practiceWin;
		/// <summary>
		/// The last practice fight was lost: only a retry fights again.
		/// </summary>
		public bool practiceLost;

		/// <summary>
		/// The random war record: score, wins, losses and the truce's end and cooling down; the opponent found.
		/// </summary>
		int[] competition;
		public DateTime avoidWarEnd, avoidWarCD;
		public StoredAccount opponent;
		public bool wonRaid;

		public int[] Competition
		{
			get
			{
				if (competition == null)
				{
					XmlElement seeded = seed.FirstOrDefault(e => e.Name == "competition");
					competition = seeded == null ? new int[3]
						: new[] { int.Parse(seeded.GetAttribute("score")), int.Parse(seeded.GetAttribute("win")), int.Parse(seeded.GetAttribute("lose")) };
				}
				return competition;
			}
		}
	}

	public partial class Server
	{
		/// <summary>
		/// The rows of a page of the arena list.
		/// </summary>
		public const int PVPPageSize = 10;

		/// <summary>
		/// The key of the garrison a hero fights in at the arena.
		/// </summary>
		const int PVPGarrisonKey = 100;

		/// <summary>
		/// The heroes the arena lists (the main page's rule: quality 3, at least the config's hero level), best score first.
		/// </summary>
		List<Tuple<StoredAccount, string, int>> PVPRanking()
		{
			return accounts.Values.SelectMany(a => a.heroes.Where(h => _ExcelSet.Instance.hero.Items[h.Key].quality == 3
					&& Convert.ToInt32(h.Value[(byte)Hero.SyncKey.level]) >= _XmlSet.Instance.accountParam.PVPBeginLevel_Hero)
				.Select(h => Tuple.Create(a, h.Key, a.PVPScores.TryGetValue(h.Key, out int score) ? score : 0)))
				.OrderByDescending(r => r.Item3).ThenBy(r => r.Item1.id).ToList();
		}

		static int PVPPosition(List<Tuple<StoredAccount, string, int>> ranking, StoredAccount account, string heroID)
		{
			return ranking.FindIndex(r => r.Item1 == account && r.Item2 == heroID) + 1;
		}

		/// <summary>
		/// GetPVPList(71) {0:hero, 1:page, 2:offset (0 the hero's page, 1 the next, -1 the one before, 2 the first)}: returnPVPList(59)
		/// {0:pages, 1:page, 2:rows, 3:the hero's position, then account, hero, score and position of each row}.
		/// </summary>
		[Request(C2S.GetPVPList)]
		void GetPVPList(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			List<Tuple<StoredAccount, string, int>> ranking = PVPRanking();
			int position = PVPPosition(ranking, session.account, (string)parameters[0]);
			int pages = Math.Max(1, (ranking.Count + PVPPageSize - 1) / PVPPageSize);
			int offset = Convert.ToInt32(parameters[2]);
			int page = offset == 0 ? Math.Max(1, (position + PVPPageSize - 1) / PVPPageSize) : offset == 2 ? 1 : Convert.ToInt32(parameters[1]) + offset;
			page = Math.Min(pages, Math.Max(1, page));
			List<Tuple<StoredAccount, string, int>> rows = ranking.Skip((page - 1) * PVPPageSize).Take(PVPPageSize).ToList();
			Dictionary<byte, object> message = new Dictionary<byte, object> { { 0, pages }, { 1, page }, { 2, rows.Count }, { 3, position } };
			byte index = 4;
			foreach (Tuple<StoredAccount, string, int> row in rows)
			{
				message[index++] = (int)row.Item1.id;
				message[index++] = row.Item2;
				message[index++] = row.Item3;
				message[index++] = PVPPosition(ranking, row.Item1, row.Item2);
			}
			peer.Send((byte)S2C.returnPVPList, message);
		}

		/// <summary>
		/// PVPBattleStar(72) {SelfHeroID, OpponentAccountId, OpponentHeroID}: within the config's hours, level and the day's count, the
		/// player's hero fights the opponent's hero on the PVP stage; then pvpCount, the score of a win, and pvpBattleEnd(60) {0:score won, 1:hero}.
		/// </summary>
		[Request(C2S.PVPBattleStar)]
		void PVPBattleStar(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string heroID = (string)parameters[(byte)belratia.client.GsPVP.RequestBattleParamKey.SelfHeroID];
			StoredAccount opponent = FindAccount(Convert.ToUInt32(parameters[(byte)belratia.client.GsPVP.RequestBattleParamKey.OpponentAccountId]));
			string opponentHeroID = (string)parameters[(byte)belratia.client.GsPVP.RequestBattleParamKey.OpponentHeroID];
			AccountParam config = _XmlSet.Instance.accountParam;
			int pvpCount = Convert.ToInt32(account.attributes.TryGetValue((byte)Account.SyncKey.pvpCount, out object count) ? count : 0);
			Side counter = new Side(account.id) { level = Convert.ToInt32(account[Account.SyncKey.level]) };
			if (DateTime.Now.Hour < config.PVPBeginTime || DateTime.Now.Hour >= config.PVPEndTime || counter.level < config.PVPBeginLevel_Iord
				|| pvpCount >= Convert.ToInt32(counter.PVPCountLevelAndCount.Split(',')[1]) || opponent == null
				|| !account.heroes.ContainsKey(heroID) || !opponent.heroes.ContainsKey(opponentHeroID))
			{
				Log.WriteLine("PVPBattleStar(72): not allowed");
				return;
			}
			List<Tuple<StoredAccount, string, int>> ranking = PVPRanking();
			int difference = PVPPosition(ranking, account, heroID) - PVPPosition(ranking, opponent, opponentHeroID);
			PVPWinScore scores = _ExcelSet.Instance.pvpWinScore.Items["0"];
			int won = _ExcelSet.Instance.pvpWinScore.Items.ContainsKey(difference.ToString()) ? _ExcelSet.Instance.pvpWinScore.Items[difference.ToString()].score
				: difference > 0 ? scores.defaultFightUp : scores.defaultFightDown;

			Garrison garrisonA = ArenaGarrison(account, heroID);
			Garrison garrisonB = ArenaGarrison(opponent, opponentHeroID);
			SendGarrison(peer, garrisonA);
			StartBattle(peer, session, config.PVPStageID, garrisonA, garrisonB, opponent.nickname, (win, fightPoint) =>
			{
				account[Account.SyncKey.pvpCount] = pvpCount + 1;
				SendAttributes(peer, account, Account.SyncKey.pvpCount);
				if (win)
				{
					account.PVPScores[heroID] = (account.PVPScores.TryGetValue(heroID, out int score) ? score : 0) + won;
				}
				peer.Send((byte)S2C.pvpBattleEnd, new Dictionary<byte, object> { { 0, win ? won : 0 }, { 1, heroID } });
			});
		}

		/// <summary>
		/// An account's hero alone in a garrison of the shared model, leading the soldiers it may lead.
		/// </summary>
		static Garrison ArenaGarrison(StoredAccount account, string heroID)
		{
			Side side = new Side(account.id);
			Hero hero = side.Add(heroID, Convert.ToInt32(account.heroes[heroID][(byte)Hero.SyncKey.level]));
			Garrison garrison = new Garrison(side, PVPGarrisonKey);
			garrison.groups[0].heroID = heroID;
			garrison.groups[0].soldier = (int)hero.soldierLead;
			side.Add(garrison);
			return garrison;
		}
		/// <summary>
		/// challengeHero(16) {0: C2SChallengeHero}: Random (a challenge of the day) and Reset (for money) draw a practice stage; Start fights
		/// it, ReTry too for a retry paper; Giveup ends the challenge; Refresh tells it again. Each answers challengeHero(22)
		/// {0:hero, 1:stage, 2:grade (int.MaxValue once the road is done), 3:win}.
		/// </summary>
		[Request(C2S.challengeHero)]
		void ChallengeHero(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			switch ((C2SChallengeHero)(int)parameters[0])
			{
			case C2SChallengeHero.Random:
			case C2SChallengeHero.Reset:
				bool reset = (C2SChallengeHero)(int)parameters[0] == C2SChallengeHero.Reset;
				Account.SyncKey cost = reset ? Account.SyncKey.money : Account.SyncKey.challengeTimes;
				int need = reset ? Convert.ToInt32(account.attributes.TryGetValue((byte)Account.SyncKey.challengeCostFlush, out object flush) ? flush : 0) : 1;
				if (Convert.ToInt32(account.attributes.TryGetValue((byte)cost, out object held) ? held : 0) < need)
				{
					Log.WriteLine("challengeHero(16): not enough {0}", cost);
					return;
				}
				account[cost] = Convert.ToInt32(held) - need;
				SendAttributes(peer, account, cost);
				List<string> stages = _ExcelSet.Instance.stage.Items.Keys.Where(k => k.StartsWith("Practice_")).ToList();
				account.practiceStage = stages[random.Next(stages.Count)];
				account.practiceGrade = 0;
				account.practiceWin = account.practiceLost = false;
				SendPractice(peer, account);
				break;
			case C2SChallengeHero.ReTry:
				if (account.practiceStage == null || account.Material(RetryPaper) < 1)
				{
					Log.WriteLine("challengeHero(16): no retry paper");
					return;
				}
				Take(peer, account, RetryPaper, 1);
				FightPractice(peer, session);
				break;
			case C2SChallengeHero.Start:
				if (account.practiceStage != null && !account.practiceLost)
				{
					FightPractice(peer, session);
				}
				break;
			case C2SChallengeHero.Giveup:
				account.practiceStage = null;
				break;
			case C2SChallengeHero.Refresh:
				SendPractice(peer, account);
				break;
			}
		}

		const string RetryPaper = "Item_RetryPaper";

		void SendPractice(ServerPeer peer, StoredAccount account, int grade = -1)
		{
			peer.Send((byte)S2C.challengeHero, new Dictionary<byte, object> { { 0, account.practiceStage != null ? _ExcelSet.Instance.stage.Items[account.practiceStage].heroes[0] : null },
				{ 1, account.practiceStage }, { 2, grade < 0 ? account.practiceGrade : grade }, { 3, account.practiceWin } });
		}

		/// <summary>
		/// The practice stage's battle against its hero risen by the grades won; a win raises the grade, and once the rewards have no
		/// grade left the road is done: the finish reward of the hero's star and the stage cleared.
		/// </summary>
		void FightPractice(ServerPeer peer, Session session)
		{
			StoredAccount account = session.account;
			StartBattle(peer, session, account.practiceStage, (won, fightPoint) =>
			{
				account.practiceWin = won;
				account.practiceLost = !won;
				if (!won)
				{
					SendPractice(peer, account);
					return;
				}
				int star = _ExcelSet.Instance.hero.Items[_ExcelSet.Instance.stage.Items[account.practiceStage].heroes[0]].star;
				Give(peer, account, _ExcelSet.Instance.practiceReward.FindPack(account.practiceGrade, star), 1, null);
				account.practiceGrade++;
				if (_ExcelSet.Instance.practiceReward.FindPack(account.practiceGrade, star) != null)
				{
					SendPractice(peer, account);
					return;
				}
				Give(peer, account, _ExcelSet.Instance.practiceReward.FindFinishPack(star), 1, null);
				SendPractice(peer, account, int.MaxValue);
				account.practiceStage = null;
			}, account.practiceGrade * _XmlSet.Instance.heroParam.practice.practiceLeveMul);
		}
		/// <summary>
		/// competition(27) {0:account, 1:score, 2:wins, 3:losses, 4:truce end, 5:truce cooling down}.
		/// </summary>
		void SendCompetition(ServerPeer peer, StoredAccount account)
		{
			peer.Send((byte)S2C.competition, new Dictionary<byte, object> { { (byte)S2CCompetition.Account, (int)account.id },
				{ (byte)S2CCompetition.CompetitionRank, account.Competition[0] }, { (byte)S2CCompetition.MatchRank, account.Competition[1] },
				{ (byte)S2CCompetition.History, account.Competition[2] }, { (byte)S2CCompetition.WelfareTime, account.avoidWarEnd },
				{ (byte)S2CCompetition.CompetitionTime, account.avoidWarCD } });
		}

		/// <summary>
		/// randomWar(17) {0: C2SRandomWar}: Seek {1:first} (the first seek takes the food of the account's level, LimitFoodCalc, and an
		/// against token) answers randomWar(23) Find {1: an opponent, or uint.MaxValue}; Start {1:opponent} fights him; Reset goes back to
		/// the choice (Mode select); Appoint {1:account}, AvoidWar {1:item} and RobResource as told at each.
		/// </summary>
		[Request(C2S.randomWar)]
		void RandomWar(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			account.LoadMilitary();
			switch ((C2SRandomWar)(int)parameters[0])
			{
			case C2SRandomWar.Seek:
				if ((bool)parameters[1])
				{
					CalcParam calc = _ExcelSet.Instance.calcParam.Items["LimitFoodCalc"];
					int food = (int)(Convert.ToInt32(account[Account.SyncKey.level]) * calc[0] + calc[1]);
					if (Convert.ToInt32(account[Account.SyncKey.food]) < food || Convert.ToInt32(account[Account.SyncKey.againstToken]) < 1)
					{
						Log.WriteLine("randomWar(17): not enough food or tokens");
						return;
					}
					account[Account.SyncKey.food] = Convert.ToInt32(account[Account.SyncKey.food]) - food;
					account[Account.SyncKey.againstToken] = Convert.ToInt32(account[Account.SyncKey.againstToken]) - 1;
					SendAttributes(peer, account, Account.SyncKey.food, Account.SyncKey.againstToken);
				}
				List<StoredAccount> found = accounts.Values.Where(a => a != account && a != account.opponent && a.avoidWarEnd <= DateTime.Now && Raidable(a)).ToList();
				account.opponent = found.Count > 0 ? found[random.Next(found.Count)] : null;
				peer.Send((byte)S2C.randomWar, new Dictionary<byte, object> { { 0, (int)S2CRandomWar.Find },
					{ 1, account.opponent != null ? (int)account.opponent.id : unchecked((int)uint.MaxValue) } });
				break;
			case C2SRandomWar.Start:
				StoredAccount opponent = FindAccount((uint)(int)parameters[1]);
				if (opponent == null || opponent != account.opponent)
				{
					Log.WriteLine("randomWar(17): no such opponent");
					return;
				}
				Garrison garrisonA = ModelGarrison(account, Convert.ToInt32(account[Account.SyncKey.encounterGarrisonID]));
				Garrison garrisonB = ModelGarrison(opponent, Convert.ToInt32(opponent[Account.SyncKey.encounterGarrisonID]));
				StartBattle(peer, session, _XmlSet.Instance.battleParam.stage.randomWar, garrisonA, garrisonB, opponent.nickname, (won, fightPoint) =>
				{
					int score = won ? 10 * ((fightPoint & 1) + (fightPoint >> 1 & 1) + (fightPoint >> 2 & 1)) : -10;
					account.Competition[0] = Math.Max(0, account.Competition[0] + score);
					opponent.Competition[0] = Math.Max(0, opponent.Competition[0] - score);
					account.wonRaid = won;
					account.Competition[won ? 1 : 2]++;
					opponent.Competition[won ? 2 : 1]++;
					SendCompetition(peer, account);
					SendCompetition(peer, opponent);
					peer.Send((byte)S2C.randomWar, new Dictionary<byte, object> { { 0, (int)S2CRandomWar.Mode }, { 1, (int)RandomWarMode.result } });
				});
				break;
			case C2SRandomWar.Prey:
				if (account.opponent == null || !account.wonRaid)
				{
					Log.WriteLine("randomWar(17): nothing to prey on");
					return;
				}
				// The won manor is watched in the prey mode, where its resource buildings are collected.
				SendAccount(peer, account.opponent);
				peer.Send((byte)S2C.appointAccount, new Dictionary<byte, object> { { (byte)S2CAppointAccount.Account, (int)account.opponent.id },
					{ (byte)S2CAppointAccount.WatchMode, (int)WatchMode.prey }, { (byte)S2CAppointAccount.ChangeScene, true } });
				account.wonRaid = false;
				break;
			case C2SRandomWar.Reset:
				account.opponent = null;
				account.wonRaid = false;
				peer.Send((byte)S2C.randomWar, new Dictionary<byte, object> { { 0, (int)S2CRandomWar.Mode }, { 1, (int)RandomWarMode.select } });
				break;
			case C2SRandomWar.Appoint:
				// The appointed account is the opponent, as a seek would find him; the code charges no food or token for it.
				StoredAccount appointed = FindAccount((uint)(int)parameters[1]);
				if (appointed == null || appointed == account || !Raidable(appointed))
				{
					Log.WriteLine("randomWar(17): no such opponent");
					return;
				}
				if (appointed.avoidWarEnd > DateTime.Now)
				{
					SendFeedBack(peer, FeedBack.FeedBackType.EFBT_TIPS, FeedBack.tips_target_in_avoid_war_state);
					return;
				}
				account.opponent = appointed;
				account.wonRaid = false;
				peer.Send((byte)S2C.randomWar, new Dictionary<byte, object> { { 0, (int)S2CRandomWar.Find }, { 1, (int)appointed.id } });
				break;
			case C2SRandomWar.AvoidWar:
				// An avoid-war item held, outside a truce and its cooling down: its use group's avoidWarTime starts the truce and
				// avoidWarCD the cooling down after it (seconds: the code gives no unit).
				string item = parameters[1] as string;
				MaterialGroup truce = null;
				if (item != null && account.Material(item) > 0 && _ExcelSet.Instance.material.Items.TryGetValue(item, out elnovik.excel.Material token)
					&& token.usedMaterialGroup != null)
				{
					_ExcelSet.Instance.materialGroup.Items.TryGetValue(token.usedMaterialGroup, out truce);
				}
				if (truce == null)
				{
					Log.WriteLine("randomWar(17): no avoid-war item {0}", item);
					return;
				}
				if (account.avoidWarEnd > DateTime.Now || account.avoidWarCD > DateTime.Now)
				{
					SendFeedBack(peer, FeedBack.FeedBackType.EFBT_TIPS, FeedBack.tips_avoid_war_cd_limit);
					return;
				}
				PutMaterial(peer, account, item, account.Material(item) - 1);
				account.avoidWarEnd = DateTime.Now.AddSeconds(truce.avoidWarTime);
				account.avoidWarCD = account.avoidWarEnd.AddSeconds(truce.avoidWarCD);
				SendCompetition(peer, account);
				break;
			case C2SRandomWar.RobResource:
				// After a won raid, in place of the prey: the VIP level's free robs first, then each for depositRobCost deposit. The
				// code names no amount or rule for the resources robbed, so none are moved.
				if (account.opponent == null || !account.wonRaid)
				{
					Log.WriteLine("randomWar(17): nothing to rob");
					return;
				}
				int robbed = Convert.ToInt32(account.attributes.TryGetValue((byte)Account.SyncKey.depositRobCount, out object robs) ? robs : 0);
				int robCost = robbed < _ExcelSet.Instance.vip.Items[account.Value(Account.SyncKey.vip).ToString()].robCount ? 0
					: Convert.ToInt32(account.attributes.TryGetValue((byte)Account.SyncKey.depositRobCost, out object robPrice) ? robPrice : 0);
				if (account.Value(Account.SyncKey.deposit) < robCost)
				{
					Log.WriteLine("randomWar(17): not enough deposit to rob");
					return;
				}
				account[Account.SyncKey.deposit] = account.Value(Account.SyncKey.deposit) - robCost;
				account[Account.SyncKey.depositRobCount] = robbed + 1;
				account.wonRaid = false;
				SendAttributes(peer, account, Account.SyncKey.deposit, Account.SyncKey.depositRobCount);
				break;
			}
		}

		/// <summary>
		/// An account that may be raided: a player with a level and a hero in his encounter garrison.
		/// </summary>
		static bool Raidable(StoredAccount account)
		{
			return account.nickname != null && account.attributes.ContainsKey((byte)Account.SyncKey.level) && EncounterGarrison(account).heroes.Any(h => h != null);
		}

		static StoredGarrison EncounterGarrison(StoredAccount account)
		{
			account.LoadMilitary();
			return account.garrisons[Convert.ToInt32(account[Account.SyncKey.encounterGarrisonID])];
		}
		/// <summary>
		/// notice(31) {0:raider, 1:opponent} after a won raid, for the deposit of depositNoticeCost: a battle scroll notice (type 3,
		/// "text key,raider,opponent") to every player online.
		/// </summary>
		void RaidNotice(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int cost = Convert.ToInt32(account.attributes.TryGetValue((byte)Account.SyncKey.depositNoticeCost, out object value) ? value : 0);
			if (account.opponent == null || Convert.ToInt32(account[Account.SyncKey.deposit]) < cost)
			{
				Log.WriteLine("notice(31): no raid to tell or not enough deposit");
				return;
			}
			account[Account.SyncKey.deposit] = Convert.ToInt32(account[Account.SyncKey.deposit]) - cost;
			SendAttributes(peer, account, Account.SyncKey.deposit);
			Dictionary<byte, object> message = new Dictionary<byte, object> { { 0, 0 }, { 1, account.nickname },
				{ 2, string.Join(",", "ui_Announcement_RandomWar", parameters[0], parameters[1]) }, { 3, DateTime.Now }, { 4, 1 }, { 5, 0 }, { 6, 3 } };
			foreach (ServerPeer online in sessions.Where(s => s.Value.account != null).Select(s => s.Key))
			{
				online.Send((byte)S2C.scrollNotice, message);
			}
		}
	}
}
