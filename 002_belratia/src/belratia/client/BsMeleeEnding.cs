using cslib;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
    /// <summary>
    /// Shows the melee result. The winners play a win animation, then after the configured ending
    /// time the battle returns to Ready.
    /// </summary>
    public class BsMeleeEnding : ClientBattleState
    {
        public float delayTime;

        float endTime;

        public BsMeleeEnding()
        {
        }

        protected override void OnQueue()
        {
            base.OnQueue();
            // Responses are suspended from the moment this state is queued, and resumed only when
            // it is left.
            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);

            ClientTroop winner = null;
            ClientTroop loser = null;
            // A false winMelee on troop A makes troop B the winner. There is no draw case.
            if (troopA.winMelee)
            {
                winner = troopA;
                loser = troopB;
            }
            else
            {
                winner = troopB;
                loser = troopA;
            }

            ShowResult(winner, loser);

            // The deadline is in game time. meleeParam must be a BattleParam.Bout, or the cast
            // throws.
            endTime = UnityEngine.Time.time + ((BattleParam.Bout)battle.bsMelee.meleeParam).EndingTime;
        }

        protected override void OnLeave(cslib.State next)
        {
            base.OnLeave(next);
            Client.instance.ResumeResponse();
        }

        public void ShowResult(ClientTroop winner, ClientTroop loser)
        {
            foreach (ClientTroop.Group item in winner.validGroups)
            {
                item.PlayAni("win","idle");
                item.PlayAniQueued("idle");
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (UnityEngine.Time.time < endTime)
                return;

            battle.ChangeState(elnovik.Battle.State.Type.Ready);
        }
    }
}
