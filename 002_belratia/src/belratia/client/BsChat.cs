using elnovik;
using System.Collections.Generic;
using UnityEngine;

namespace belratia.client
{
    /// <summary>
    /// Battle state for the pre-duel chat phase. Both leaders stand facing each other, and chat
    /// lines from either side are shown.
    /// </summary>
    public class BsChat : ClientBattleState
    {
        public BsChat()
        {
        }

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);

            WobbleCommander wobbleCommander = battleState.bc_wobble.GetComponent<WobbleCommander>();
            battleState.bc_meleeFrame.SetActive(false);

            // Each leader is built at its own group anchor, facing the other side's anchor. The
            // arguments are therefore mirrored for troop B.
            troopA.leaderGroup.CreateEntities_Challenge(battleState.bc_groupA[0].transform, battleState.bc_groupB[0].transform);
            troopB.leaderGroup.CreateEntities_Challenge(battleState.bc_groupB[0].transform, battleState.bc_groupA[0].transform);

            // Each leader's wobble looks at the opposing leader.
            troopA.leaderGroup.rootNode.GetComponent<Wobble>().look = troopB.leaderGroup.rootNode.transform;
            troopB.leaderGroup.rootNode.GetComponent<Wobble>().look = troopA.leaderGroup.rootNode.transform;

            battleState.ChangeCamera(battleState.bc_camChallenge);

            // The challenge camera follows the local account's own leader.
            if (account == troopA.account)
                Camera.current.GetComponent<SmoothFollow>().target = troopA.leaderGroup.camNode.transform;
            else
                Camera.current.GetComponent<SmoothFollow>().target = troopB.leaderGroup.camNode.transform;



            // Ready is reported only after both leaders and the camera are set up.
            battleState.NotifyReady();
        }

        public override void OnBattleMessage(System.Collections.Generic.Dictionary<byte, object> parameters)
        {
            int request = (int)parameters[0];
            switch (request)
            {
                case 4:
                    {
                        var param = elnovik.xml._XmlSet.Instance.battleParam.chat;
                        battleUI.ShowBattleModeCtrl(param.chooseTime);
                        break;
                    }
                case 8:
                    {
                        // Message 8 carries the text and then whether troop A sent it. The last
                        // argument is true for lines not sent by the local account.
                        string chat = (string)parameters[1];
                        bool isA = (bool)parameters[2];

                        Troop sendTroop = isA ? troopA : troopB;

                        battleUI.ShowChat(sendTroop.leaderGroup.hero.id, chat, sendTroop.account != account);
                        break;
                    }
                default:
                    {
                        base.OnBattleMessage(parameters);
                        break;
                    }
            }
        }
    }
}
