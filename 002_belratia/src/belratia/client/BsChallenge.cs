using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
    /// <summary>
    /// Battle state for a challenge duel. Server messages drive bouts, gesture prompts and stakes,
    /// and a queue of steps plays each bout's animation.
    /// </summary>
    public class BsChallenge : ClientBattleState
    {
        public BattleParam.ChallengeBout Param;
        public Dictionary<int, float> lives = new Dictionary<int, float>();

        private StepDriver stepDriver = new StepDriver();
        protected float timer { get; set; }
        public ClientBattle.Bout LastBout { get; private set; }
        public ClientBattle.Bout Bout { get; private set; }

        protected override void OnQueue()
        {
            base.OnQueue();
            // Server responses are held from queueing until OnEnter finishes setting up the UI,
            // then resumed.
            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            troopA.OnBoutReset();
            troopB.OnBoutReset();

            // The own troop always goes in the self panel, whether it is A or B.
            if (account == troopA.account)
            {
                battleUI.winSelfInfo.SetTroop(troopA);
                battleUI.winEnemyInfo.SetTroop(troopB);
            }
            else
            {
                battleUI.winSelfInfo.SetTroop(troopB);
                battleUI.winEnemyInfo.SetTroop(troopA);
            }

            ScenesManager.instance.winBattleLoading.Close();
            battleUI.StartChallenge();
            battleUI.battleSkillWindow.Open();
            battleUI.battleRelationBuffWindow.Open();

            Client.instance.ResumeResponse();
        }

        protected override void OnLeave(State next)
        {
            base.OnLeave(next);

            battleUI.battleSkillWindow.Close();
            battleUI.battleRelationBuffWindow.Close();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // timer resets at each StartBout and measures the stake response time sent in
            // RequestStake.
            timer += deltaTime;
            stepDriver.Update(deltaTime);
        }

        public override void OnBattleMessage(Dictionary<byte, object> parameters)
        {
            // Key 0 holds the action code. The remaining keys depend on it.
            switch ((int)parameters[0])
            {
                case (byte)OperationCode.S2CBattle.InitChallenge:
                    {
                        var prv = (bool)parameters[1];
                        // True selects the challenge parameters, false the auto variant.
                        Param = prv ? _XmlSet.Instance.battleParam.challenge :
                            _XmlSet.Instance.battleParam.challenge_auto;
                    }
                    break;
                case (byte)OperationCode.S2CBattle.StartBout:
                    battleState.boutIndex = (int)parameters[1];
                    timer = 0;
                    break;
                case (byte)OperationCode.S2CBattle.AskQte:
                    {
                        // Gestures follow the code as pairs: type at odd keys, param at the next
                        // even key. For example, 5 entries give (5-1)/2 = 2 gestures.
                        var guesCount = (int)(parameters.Count - 1) / 2;
                        var list = new List<GestureItem>();

                        for (var i = 0; i < guesCount; i++)
                            list.Add(new GestureItem() { type = (GestureType)parameters[(byte)(i * 2 + 1)], param = (int)parameters[(byte)(i * 2 + 2)] });

                        battleState.qteExecutor.StartQte(list, () => OnGestureSuccess(), null);
                        battleState.stageChatHandler.RaiseEventPair(
                            battle.selfTroop, StageChat.Event.BATTLE_QTE_START);
                        battleState.stageChatHandler.RaiseEventPair(
                            battle.selfTroop.opponent, StageChat.Event.BATTLE_QTE_START);
                    }
                    break;
                case (byte)OperationCode.S2CBattle.QteResult:
                    {
                        var troopIsA = (bool)parameters[1];
                        var troop = troopIsA ? troopA : troopB;
                        battleState.stageChatHandler.RaiseEventPair(troop, StageChat.Event.BATTLE_QTE_END);
                    }
                    break;
                case (byte)OperationCode.S2CBattle.AskStake:
                    battle.selfTroop.desireStakeTime = (float)parameters[1];
                    var self = battle.selfTroop.leaderGroup.hero;
                    // Relies on Bout having been set by an earlier SyncBout.
                    bool host = battle.selfTroop == Bout.Host.Troop;
                    self.uiState.ShowStakePrompt(Param.StakeTime, host, this);
                    self.uiState.SetDesireTime(battle.selfTroop.desireStakeTime);
                    battleUI.winBtAction.ShowStakePrompt(Param.StakeTime, host);

                    battleState.stageChatHandler.RaiseEventPair(
                        battle.selfTroop, StageChat.Event.BATTLE_BIDTIME_START);
                    battleState.stageChatHandler.RaiseEventPair(
                        battle.selfTroop.opponent, StageChat.Event.BATTLE_BIDTIME_START);
                    break;
                case (byte)OperationCode.S2CBattle.StakeResult:
                    {
                        var type = (Stake.Type)(int)parameters[1];
                        var actTroopIsA = (bool)parameters[2];
                        var grade = (OperateGrade)(int)parameters[3];
                        var act = actTroopIsA ? troopA : troopB;
                        act.stake = type;
                        act.operateGrade = grade;
                        // The acting troop counts as "me" when it is the host of the bout.
                        var me = act == Bout.Host.Troop;

                        if (me)
                        {
                            act.leaderGroup.hero.uiState.ShowStakeGrade(grade);
                            // When the host stakes, the current timer is recorded on the first
                            // target's troop.
                            Bout.FirstTarget.Troop.desireStakeTime = timer;
                        }
                        else if (Bout.Host.Troop.stake != Stake.Type.none &&
                            Bout.Host.Troop.stake == act.stake)
                        {
                            act.leaderGroup.hero.uiState.ShowStakeGrade(grade);
                        }

                        //for computed ani
                        if (battle.selfTroop.manualOperate)
                            act.leaderGroup.hero.stakePrompt.Show(type, me, 1);

                        battleState.stageChatHandler.RaiseEventPair(act, StageChat.Event.BATTLE_ACC_CLASH);
                    }
                    break;
                case (byte)OperationCode.S2CBattle.Bout:
                    ClientBattle.Bout number;
                    Dictionary<int, float> livesUpdate;
                    // ParseBout yields either a new bout or a lives update. A new bout ends the
                    // previous one first.
                    battle.ParseBout(parameters, out number, out livesUpdate);
                    if (number != null)
                    {
                        if (Bout != null)
                            OnBoutEnd();
                        LastBout = Bout;
                        Bout = number;
                        OnBoutAction();
                    }
                    else if (livesUpdate != null)
                    {
                        lives = livesUpdate;
                        OnBoutDamage();
                    }
                    battleUI.UpdateBoutInfo();
                    break;
                default:
                    base.OnBattleMessage(parameters);
                    break;
            }
        }

        public void AddStep(ChallengeStep step)
        {
            stepDriver.Add(step);
        }

        void OnBoutAction()
        {
            battle.BoutStart(Bout);
            troopA.ResetChallengeBout();
            troopB.ResetChallengeBout();

            battleState.stageChatHandler.RaiseEventPair(
                troopA, StageChat.Event.BATTLE_ANIM_START);
            battleState.stageChatHandler.RaiseEventPair(
                troopB, StageChat.Event.BATTLE_ANIM_START);

            // A new bout discards any unfinished steps from the previous bout.
            stepDriver.Clear();

            // Rush bouts retreat and then rush. A normal bout right after a rush retreats first,
            // then plays mana and bullet.
            if (Bout.IsRush)
            {
                AddStep(new CsRetreat());
                AddStep(new CsRush());
            }
            else
            {
                if (LastBout != null && LastBout.IsRush)
                    AddStep(new CsRetreat());
                AddStep(new CsMana());
                AddStep(new CsBullet());
            }
        }

        void OnBoutDamage()
        {
            // Damage replaces any remaining animation steps of the bout.
            stepDriver.Clear();
            AddStep(new CsDamage());
        }

        void OnBoutEnd()
        {
            battle.BoutEnd(Bout);
        }

        private void OnGestureSuccess()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[0] = (int)OperationCode.C2SBattle.Qte;
            Client.instance.SendRequest((byte)OperationCode.C2S.battle, parameters);
        }

        public void RequestChat(ChatType type)
        {
            var parameters = new Dictionary<byte, object>();
            parameters[0] = (int)OperationCode.C2SBattle.Chat;
            parameters[1] = (int)type;
            Client.instance.SendRequest((byte)OperationCode.C2S.battle, parameters);
        }

        public void RequestStake(Stake.Type type)
        {
            var parameters = new Dictionary<byte, object>();
            parameters[0] = (int)OperationCode.C2SBattle.Stake;
            parameters[1] = (int)type;
            // Sends the time elapsed since the bout started, plus the desired stake time.
            parameters[2] = timer;
            parameters[3] = battle.selfTroop.desireStakeTime;
            Client.instance.SendRequest((byte)OperationCode.C2S.battle, parameters);
        }
    }
}
