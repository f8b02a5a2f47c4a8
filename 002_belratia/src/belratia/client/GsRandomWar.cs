using System;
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
    /// Random duel state; matches an opponent, loads the opponent's data in two queries and shows
    /// score changes.
    /// </summary>
    public class GsRandomWar : ClientGameState
    {
        private uint _opponentID;
        private Action _opponentQueried;
        private ClientAccount _self;

        public Scene_WarSelect Scene { get; set; }
        public ClientAccount Opponent { get; private set; }

        protected override void OnQueue()
        {
            base.OnQueue();

            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            // Cached so OnLeave unsubscribes from the same account it subscribed to.
            _self = AccountSet.Instance.self;

            ScenesManager.instance.ChangeSceneTo("WarSelect", OnSceneChanged);
            _self.competitionEvent += OnCompetitionChanged;
        }

        protected override void OnLeave(State next)
        {
            base.OnLeave(next);

            _self.competitionEvent -= OnCompetitionChanged;
            Scene = null;
        }

        void OnSceneChanged()
        {
            Client.instance.ResumeResponse();
        }

        void OnCompetitionChanged(ClientAccount account, Competition oldValue)
        {
            // Score changes that arrive after leaving, or before the scene is set, are ignored.
            if(Scene == null) { return; }

            int diff = account.competition.score - oldValue.score;
            // Old 1200 and new 1215 give "1215([00ff00]+15[ffffff])"; a change of zero takes the
            // red branch.
            string diffStr = diff > 0 ? "[00ff00]" + "+" + diff.ToString() +  "[ffffff]" : "[ff0000]" + diff.ToString() +  "[ffffff]";
            string scoreStr = string.Format("{0}({1})", account.competition.score, diffStr);

            if(account == _self) {
                Scene.winRandomWarResult.labScoreSelf.text = scoreStr;
            }else if(account == Opponent) {
                Scene.winRandomWarResult.labScoreOpponent.text = scoreStr;
            }
        }

        public void SetOpponent(uint oid, Action onQueryied)
        {
            _opponentID = oid;
            _opponentQueried = onQueryied;

            // The previous opponent is unsubscribed and released before a new one is referenced,
            // so each Refrence pairs with one Release.
            if(Opponent != null) {
                Opponent.competitionEvent -= OnCompetitionChanged;
                AccountSet.Instance.Release(Opponent);
            }
            
            Opponent = AccountSet.Instance.Refrence(_opponentID);
            Opponent.competitionEvent += OnCompetitionChanged;

            Dictionary<int, List<object>> parameters = new Dictionary<int, List<object>>();
            List<object> SkeyList = new List<object>();
            List<object> QkeyList = new List<object>();
            parameters[0] = SkeyList;
            parameters[2] = QkeyList;
            parameters[4] = null;

            SkeyList.Add(elnovik.Account.SyncKey.level);
            SkeyList.Add(elnovik.Account.SyncKey.profileID);
            SkeyList.Add(elnovik.Account.SyncKey.encounterGarrisonID);
            SkeyList.Add(elnovik.Account.SyncKey.protectRes);
            QkeyList.Add(0);

            // First query: base fields. OnRetrievedBase then queries heroes, and that needs
            // encounterGarrison from this reply.
            Opponent.Query(parameters, OnRetrievedBase);
        }
        
        void OnRetrievedBase(cslib.Account.QueryResult result)
        {
            Dictionary<int, List<object>> parameters = new Dictionary<int, List<object>>();
            List<object> QkeyList = new List<object>();
            parameters[1] = QkeyList;

            foreach(var group in Opponent.encounterGarrison.groups)
            {
                // Groups without a hero are not queried.
                if(group.heroID != null)
                    QkeyList.Add(group.heroID);
            }

            Opponent.Query(parameters, OnRetrievedHeroes);
        }

        void OnRetrievedHeroes(cslib.Account.QueryResult result)
        {
            // The callback runs only after both queries have completed.
            if(_opponentQueried != null)
            {
                _opponentQueried();
            }
        }

        public void Response_RandomWar(Dictionary<byte, object> parameters)
        {
            var param = (S2CRandomWar)(int)parameters[0];
            
            switch(param)
            {
                case S2CRandomWar.Mode:
                    if(Scene != null)
                        Scene.ChangeMode((RandomWarMode)(int)parameters[1]);
                    break;

                case S2CRandomWar.Find:
                {
                    uint oid = (uint)(int)parameters[1];

                    // uint.MaxValue means no match, so the search ends without querying an
                    // opponent.
                    if(oid == uint.MaxValue)
                    {
                        Scene.FinishFind();
                    }else{
                        SetOpponent(oid, () => {
                            if(Scene != null)
                                Scene.FinishFind();
                        });
                    }
                    break;
                }
            }
        }

        void gc()
        {
            if(Scene != null){
                Scene.FinishFind();
            }
        }
    }
}
