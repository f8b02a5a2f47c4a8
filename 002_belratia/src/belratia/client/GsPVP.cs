using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
    /// <summary>
    /// PVP screen state; replies are held until the PVP scene has loaded.
    /// </summary>
    public class GsPVP : ClientGameState
    {
        /// <summary>
        /// Keys of the PVPBattleStar request.
        /// </summary>
        public enum RequestBattleParamKey
        {
            SelfHeroID = 0,
            OpponentAccountId = 1,
            OpponentHeroID = 2,
        }

        public int prevStateKey;

        ClientAccount self { get { return AccountSet.Instance.self; } }

        protected override void OnQueue()
        {
            base.OnQueue();

            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);
            // prev must not be null; its key is kept so the caller can tell which state opened
            // PVP.
            prevStateKey = prev.key;
            ScenesManager.instance.ChangeSceneTo("PVP", OnSceneLoaded);
        }

        void OnSceneLoaded()
        {
            Client.instance.ResumeResponse();
        }
    }
}
