using System.Collections.Generic;
using UnityEngine;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;
using static elnovik.OperationCode;

namespace belratia.client
{
    /// <summary>
    /// Tutorial state; loads the Newbie scene and does not suspend replies.
    /// </summary>
    public class GsSchool : ClientGameState
    {
        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            ScenesManager.instance.ChangeSceneTo("Newbie", null);
        }

        /// <summary>
        /// Starts a battle on the given stage id through the Battle operation.
        /// </summary>
        public void RequestBattle(string stage)
        {
           Dictionary<byte, object> parameters = new Dictionary<byte, object>();
           parameters[0] = (int)C2SSchool.Battle;
           parameters[1] = stage;

           Client.instance.SendRequest((byte)OperationCode.C2S.school, parameters);
        }

    }
}
