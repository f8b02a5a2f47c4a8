using System.Collections.Generic;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
    /// <summary>
    /// Role selection state; heroList is created in the constructor, so it is never null.
    /// </summary>
    public class GsRoleSelect : ClientGameState
    {
        public List<ClientHero> heroList { get; private set; }

        public GsRoleSelect()
        {
            heroList = new List<ClientHero>();
        }

        void OnSceneLoaded()
        {
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            // The load callback does nothing yet but is wired, so work added there runs after the
            // scene is ready.
            ScenesManager.instance.ChangeSceneTo("RoleSelect", () => {
               OnSceneLoaded();
            });
        }
    }
}
