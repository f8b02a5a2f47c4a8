using System.Collections.Generic;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
    /// <summary>
    /// Final challenge state. It applies the server's winner, plays the win and lose animations,
    /// then leaves the battle after EndingTime.
    /// </summary>
    public class BsChallengeEnding : ClientBattleState
    {
        public float delayTime;
        float endTime;

        protected override void OnQueue()
        {
            base.OnQueue();
        }

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);
            // EndingTime counts from entering this state, not from the Finish message.
            endTime = UnityEngine.Time.time + battle.bsChallenge.Param.EndingTime;
        }

        protected override void OnLeave(cslib.State next)
        {
            base.OnLeave(next);
            troopA.leaderGroup.hero.DestroyInstance();
            troopB.leaderGroup.hero.DestroyInstance();
            // Pairs with the SuspendResponse call in ShowResult.
            Client.instance.ResumeResponse();
        }

        public override void OnBattleMessage(Dictionary<byte, object> parameters)
        {
            switch ((int)parameters[0])
            {
                case (byte)OperationCode.S2CBattle.ChallengeResult:
                    {
                        var hostWin = (bool)parameters[1];
                        // A host win means troop A won.
                        var winnerTroop = hostWin ? troopA : troopB;
                        winnerTroop.winChallenge = true;
                        battleState.stageChatHandler.RaiseEventPair(
                            winnerTroop, StageChat.Event.BATTLE_VICTORY_END_START);
                        // The state changes before the last bout is ended and the result is shown.
                        battle.ChangeState(Battle.State.Type.ChallengeFinalized);
                        battle.BoutEnd(battleState.battle.bsChallenge.Bout);
                        ShowResult();
                    }
                    break;
                default:
                    base.OnBattleMessage(parameters);
                    break;
            }
        }

        public void ShowResult()
        {
            Client.instance.SuspendResponse();

            ClientTroop winner = null, loser = null;
            // Troop A wins only if flagged. Otherwise troop B is treated as the winner.
            if (troopA.winChallenge)
            {
                winner = troopA;
                loser = troopB;
            }
            else
            {
                winner = troopB;
                loser = troopA;
            }

            winner.leaderGroup.PlayAni("win");
            winner.leaderGroup.PlayAniQueued("idle");
            loser.leaderGroup.PlayAni("lose");
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (UnityEngine.Time.time < endTime)
            {
                return;
            }
            // Leaves the battle only while this state is the battle's final state.
            if (battle.finalState == this)
            {
                battle.ChangeState(Battle.State.Type.None);
            }
        }
    }
}
