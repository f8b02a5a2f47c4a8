using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;

namespace belratia.client
{
    /// <summary>
    /// No OnQueue override, so replies are not held during the Lobby scene load.
    /// </summary>
    public class GsLobby : ClientGameState
    {
        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            ScenesManager.instance.ChangeSceneTo("Lobby", null);
        }
    }
}
