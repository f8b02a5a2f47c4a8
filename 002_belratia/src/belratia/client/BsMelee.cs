using elnovik;
using elnovik.excel;
using elnovik.xml;
using System.Collections.Generic;

namespace belratia.client
{
    /// <summary>
    /// Plays the melee bouts received from the server one at a time through its own sub-state
    /// driver. PlayNext takes one entry from each queue per bout, so the two queues must stay in
    /// step.
    /// </summary>
    public class BsMelee : ClientBattleState
    {
        public Queue<ClientBattle.Bout> boutQueue = new Queue<ClientBattle.Bout>();
        public Queue<Dictionary<int, float>> lifesQueue = new Queue<Dictionary<int, float>>();

        cslib.StateDriver stateDriver = new cslib.StateDriver();

        public int boutIndex { get; private set; }

        public BattleParam.MeleeBout meleeParam
        {
            get
            {
                return elnovik.xml._XmlSet.Instance.battleParam.melee;
            }
        }

        public BsMelee()
        {
            stateDriver.Set((int)MeleeState.Type.none, null);
            stateDriver.Set((int)MeleeState.Type.ready, new MsReady());
            stateDriver.Set((int)MeleeState.Type.rush, new MsRush());
            stateDriver.Set((int)MeleeState.Type.retreat, new MsRetreat());
            stateDriver.Set((int)MeleeState.Type.mana, new MsMana());
            stateDriver.Set((int)MeleeState.Type.manaBullet, new MsManaBullet());
            stateDriver.Set((int)MeleeState.Type.attackBullet, new MsAttackBullet());
            stateDriver.Set((int)MeleeState.Type.damage, new MsDamage());
            stateDriver.Set((int)MeleeState.Type.ready, new MsReady());
            stateDriver.Switch((int)MeleeState.Type.none);
        }

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);

            troopA.OnBoutReset();
            troopB.OnBoutReset();

            battleUI.battleSkillWindow.Open();
            battleUI.battleRelationBuffWindow.Open();

            battleUI.battleRelationBuffWindow.leftAnchor.relativeOffset.y = 0.2f;
            battleUI.battleRelationBuffWindow.rightAnchor.relativeOffset.y = 0.2f;
        }

        protected override void OnLeave(cslib.State next)
        {
            base.OnLeave(next);

            // Returns the driver to none and ticks it once with zero time before the bout queue is
            // dropped.
            ChangeState(MeleeState.Type.none);
            stateDriver.Update(0.0f);
            boutQueue.Clear();
            lifesQueue.Clear();
            boutIndex = 0;

            battleUI.battleSkillWindow.Close();
            battleUI.battleRelationBuffWindow.Close();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            stateDriver.Update(UnityEngine.Time.deltaTime);
        }

        public override void OnBattleMessage(Dictionary<byte, object> parameters)
        {
            int request = (int)parameters[0];
            switch (request)
            {
                case 12:
                    {
                        // Message 12 carries morale for troop A, then for troop B.
                        troopA.morale = (float)parameters[1];
                        troopB.morale = (float)parameters[2];

                        // 如果是抗魔则刷新战况
                        if (stageInfo.type == StageType.Challenge)
                        {
                            battleUI.ShowChallengeResult();
                        }
                        break;
                    }
                case 13:
                    {
                        ClientBattle.Bout bout;
                        Dictionary<int, float> lives;
                        // Either output of ParseBout may be null. Only the parts that are present
                        // get queued.
                        battle.ParseBout(parameters, out bout, out lives);
                        if (bout != null)
                        {
                            boutQueue.Enqueue(bout);
                        }
                        if (lives != null)
                        {
                            lifesQueue.Enqueue(lives);
                        }
                        break;
                    }
                case 14:
                    {
                        // Message 14 closes the round. The flag is whether the local troop won,
                        // and playback starts here.
                        battle.selfTroop.winMelee = (bool)parameters[1];
                        StartPlay();
                        break;
                    }
            }
        }

        public void StartPlay()
        {
            // Server responses stay suspended until StopPlay resumes them.
            Client.instance.SuspendResponse();
            ChangeState(MeleeState.Type.ready);
        }

        public void StopPlay()
        {
            ChangeState(MeleeState.Type.none);
            battle.ChangeState(Battle.State.Type.Ending);
            battle.ClearMeleeFrame();
            Client.instance.ResumeResponse();
        }

        public void PlayCurrent()
        {
            // The current bout stays at the head of the queue until PlayNext removes it. Peek
            // throws on an empty queue, so at least one bout must be queued.
            ClientBattle.Bout bout = boutQueue.Peek();

            battle.BoutStart(bout);
            RefreshMeleeFrame();

            ChangeState(ChooseAttackState());
        }

        public void PlayNext()
        {
            // Both queues must hold an entry for every bout played, or Dequeue throws.
            boutQueue.Dequeue();
            lifesQueue.Dequeue();
            boutIndex++;

            // An empty queue ends the round and hands over to the Ending state.
            if (boutQueue.Count > 0)
            {
                PlayCurrent();
            }
            else
            {
                // 本轮回合结束
                StopPlay();
            }
        }

        public void ChangeState(MeleeState.Type newState)
        {
            stateDriver.Switch((int)newState);
        }

        public MeleeState.Type ChooseAttackState()
        {
            ClientBattle.Bout bout = boutQueue.Peek();
            // A rush bout charges in when the host group can move, otherwise it attacks with a
            // bullet. Every other bout is a mana attack.
            if (bout.IsRush)
            {
                if (bout.Host.Group.Moveable)
                    return MeleeState.Type.rush;
                else
                    return MeleeState.Type.attackBullet;
            }
            else
            {
                return MeleeState.Type.mana;
            }
        }

        public void RefreshMeleeFrame()
        {
            // The frame is cleared first so both troops rebuild it from scratch.
            battle.ClearMeleeFrame();

            troopA.RefreshMeleeFrame();
            troopB.RefreshMeleeFrame();
        }
    }
}
