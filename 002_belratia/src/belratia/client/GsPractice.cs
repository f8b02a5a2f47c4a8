using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using static elnovik.OperationCode;

namespace belratia.client
{
    /// <summary>
    /// Hero practice state; keeps the last challenge result and a hero built for display.
    /// </summary>
    public class GsPractice : ClientGameState
    {
        public string lastHero { get; set; }
        public string lastStage { get; set; }
        public int lastGrade { get; set; }
        public bool lastWin { get; set; }

        private ClientHero hero;

        ClientAccount self { get { return AccountSet.Instance.self; } }

        public Scene_HeroPractice window { get; set; }

        protected override void OnQueue()
        {
            base.OnQueue();
            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);
            ScenesManager.instance.ChangeSceneTo("HeroPractice", OnSceneLoaded);
        }

        protected override void OnLeave(State next)
        {
            base.OnLeave(next);
            // The display hero is released on leave so it does not outlive this screen.
            DisposeHero();
        }

        void OnSceneLoaded()
        {
            Client.instance.ResumeResponse();
        }

        void DisposeHero()
        {
            if(hero != null)
            {
                // Disposes the hero only if nothing else owns it; the reference is always dropped.
                hero.DisposeIfNoOwner();
            }

            hero = null;
        }

        public void Response_ChallengeHero(Dictionary<byte, object> parameters)
        {
            // Keys 0 to 3 are hero, stage, grade and win. A null hero means there is no current
            // challenge.
            lastHero  = parameters[0] as string;
            lastStage = parameters[1] as string;
            lastGrade = (int)parameters[2];
            lastWin   = (bool)parameters[3];

            if(lastHero != null)
            {
                // The earlier hero is disposed before it is replaced.
                DisposeHero();

                Stage s = _ExcelSet.Instance.stage.Items[lastStage];
                hero = new ClientHero(null, s.heroes.First());
                // Level rises with grade; grade 3 with practiceLeveMul 2 adds 6 levels.
                hero.level += lastGrade * _XmlSet.Instance.heroParam.practice.practiceLeveMul;
            }

            // int.MaxValue as the grade marks a finished run and selects the finish reward by hero
            // star.
            if(lastGrade == int.MaxValue)
            {
                string rewardPack = _ExcelSet.Instance.practiceReward.FindFinishPack(hero.template.star);
                window.winHeroChallenge.SetFinishReward(rewardPack);
            }else if(lastHero != null){
                string rewardPack = _ExcelSet.Instance.practiceReward.FindPack(lastGrade, hero.template.star);
                window.winHeroChallenge.SetHero(hero);
                window.winHeroChallenge.SetReward(rewardPack);            
                window.winHeroChallenge.Open();
            }else
            {
                window.winHeroPracticeMain.Open();
            }
        }

        public void RequestOperate(C2SChallengeHero type)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = (int)type;
            Client.instance.SendRequest((byte)OperationCode.C2S.challengeHero, parameters);
        }
    }
}
