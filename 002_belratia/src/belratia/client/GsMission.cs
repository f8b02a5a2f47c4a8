using System.Collections.Generic;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using static elnovik.OperationCode;

namespace belratia.client
{
    /// <summary>
    /// Mission screen state; sends mission, march and sweep requests.
    /// </summary>
    public class GsMission : ClientGameState
    {
        public Scene_Level missionUIRoot;
        public ClientMission currentMission;

        ClientAccount account { get { return AccountSet.Instance.current; } }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            // Responses are not suspended here, so replies may arrive before missionUIRoot is set;
            // Response_Mission does not use it.
            ScenesManager.instance.ChangeSceneTo("Level", OnMissionSceneLoaded);
        }

        void OnMissionSceneLoaded()
        {
            // SceneBase.instance must be a Scene_Level, or the cast throws InvalidCastException.
            missionUIRoot = (Scene_Level)SceneBase.instance;
        }

        public void Response_Mission(Dictionary<byte, object> parameters)
        {
            var param = (S2CMissionOperate)(int)parameters[0];

            switch(param)
            {
                // enterBattle needs no action in this state.
                case S2CMissionOperate.Focus:
                    break;

                case S2CMissionOperate.Finish:
                    SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxMissionFinish"));
                    break;
            }
        }

        public void RequestOperate(elnovik.Mission mission)
        {
            // Stored before sending so the mission is known when replies arrive; the argument must
            // be a ClientMission, or the cast throws.
            currentMission = (ClientMission)mission;

            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = C2SMission.Operate;
            parameters[1] = mission.id;           
         
            Client.instance.SendRequest((byte)OperationCode.C2S.mission, parameters);
        }

        public void QueryMarch(int marchID)
        {
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            param[0] = C2SMission.QueryMarch;
            param[1] = marchID;
            Client.instance.SendRequest((byte)OperationCode.C2S.mission, param);
        }

        public void RequestGroupReward(string groupID)
        {
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            param[0] = C2SMission.QueryReward;
            param[1] = groupID;
            Client.instance.SendRequest((byte)OperationCode.C2S.mission, param);
        }

        /// <summary>
        /// The three sweep requests differ only in the sub-operation code sent under key 0.
        /// </summary>
        public void RequestSweep(string missionGroupID)
        {
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            param[0] = C2SMission.Sweep;
            param[1] = missionGroupID;
            Client.instance.SendRequest((byte)OperationCode.C2S.mission, param);
        }
        public void RequestFreeSweep(string missionGroupID)
        {
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            param[0] = C2SMission.FreeSweep;
            param[1] = missionGroupID;
            Client.instance.SendRequest((byte)OperationCode.C2S.mission, param);
        }

        public void RequestDepositSweep(string missionGroupID)
        {
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            param[0] = C2SMission.DepositSweep;
            param[1] = missionGroupID;
            Client.instance.SendRequest((byte)OperationCode.C2S.mission, param);
        }
    }
}
