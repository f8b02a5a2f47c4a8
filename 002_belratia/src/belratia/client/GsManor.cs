using System;
using System.Collections.Generic;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;

namespace belratia.client
{
    /// <summary>
    /// Estate (manor) screen state; turns harvest and recruit replies into chat lines and HUD
    /// messages.
    /// </summary>
    public class GsManor : ClientGameState
    {
        public bool sceneReady { get; set; }
        public Scene_Main SceneMain { get; set; }

        /// <summary>
        /// Replies are held until the Main scene is loaded and SceneMain is found.
        /// </summary>
        protected override void OnQueue()
        {
            base.OnQueue();

            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            // Cleared on both enter and leave, so it never keeps a value from an earlier visit.
            sceneReady = false;
            ScenesManager.instance.ChangeSceneTo("Main", OnSceneOk);
        }

        protected override void OnLeave(State next)
        {
            base.OnLeave(next);

            sceneReady = false;
        }

        void OnSceneOk()
        {
            SceneMain = GameObject.Find("UI Root (2D)").GetComponent<Scene_Main>();

            Client.instance.ResumeResponse();
        }

        public void Response_ServerTime(Dictionary<byte, object> parameters)
        {
            DateTime date = (DateTime)parameters[0];
            // Offset of the server clock from the local one; a server time of 12:00:05 read at a
            // local 12:00:00 gives +5 s.
            SolarTermBase.serverTimeSpan = date - System.DateTime.Now;
        }

        public void Response_Supplies(Dictionary<byte, object> parameters)
        {
            // Convert.ToString accepts the supply type whatever boxed type it arrives as.
            string supplyType = Convert.ToString(parameters[0]);
            bool hasProduct = (bool)parameters[1];
               
            ServerData.instance.SetSuppliesFull(supplyType, hasProduct);
        }
            
        public void Response_AddSoldier(Dictionary<byte, object> parameters)
        {
            int soldierAddition = (int)parameters[0];
            string robberID = (string)parameters[1];

            var chat = UIManager.instance.winMissionChat;

            // A chat line appears only when robberID is non-empty; key 2 present adds the count
            // lost to the robber.
            if(!string.IsNullOrEmpty(robberID))
            {
                if(parameters.ContainsKey(2))
                {
                    int lostCount = (int)parameters[2];
                    string text = UITextLib.Text("ui_Rob_RecruitSoldier_Message");
                    chat.StartChat(string.Format(text, soldierAddition, lostCount), robberID);
                }else{
                    string text = UITextLib.Text("ui_RecruitSoldier_Message");
                    chat.StartChat(string.Format(text, soldierAddition.ToString()), robberID);
                }
            }
            
            // The HUD gain is shown whether or not a robber is named.
            UIMessage.instance.SendPropertyHUDMes(soldierAddition, "IcoSolider");
        }

        /// <summary>
        /// Same reply shape as Response_AddSoldier, but with no HUD message.
        /// </summary>
        public void Response_PlantHavest(Dictionary<byte, object> parameters)
        {
            int count = (int)parameters[0];
            string robberID = (string)parameters[1];
            var chat = UIManager.instance.winMissionChat;

            if (!string.IsNullOrEmpty(robberID))
            {
                if (parameters.ContainsKey(2))
                {
                    int lostCount = (int)parameters[2];
                    string text = UITextLib.Text("ui_Rob_PlantHavest_Message");
                    chat.StartChat(string.Format(text, count, lostCount), robberID);
                }
                else
                {
                    string text = UITextLib.Text("ui_PlantHavest_Message");
                    chat.StartChat(string.Format(text, count.ToString()), robberID);
                }
            }
        }
        public void Response_FactoryHavest(Dictionary<byte, object> parameters)
        {
            int count = (int)parameters[0];
            string robberID = (string)parameters[1];
            // Key 3 is read before the robber check, so it must always be present; it is used as a
            // UI text key.
            string productID = (string)parameters[3];
            var chat = UIManager.instance.winMissionChat;

            if (!string.IsNullOrEmpty(robberID))
            {
                if (parameters.ContainsKey(2))
                {
                    int lostCount = (int)parameters[2];
                    string text = UITextLib.Text("ui_Rob_FactoryHavest_Message_New");
                    chat.StartChat(string.Format(text, count, lostCount,UITextLib.Text(productID)), robberID);
                }
                else
                {
                    string text = UITextLib.Text("ui_FactoryHavest_Message_New");
                    chat.StartChat(string.Format(text, count.ToString(),UITextLib.Text(productID)), robberID);
                }
            }
        }

        public void Response_OraneanceHavest(Dictionary<byte, object> parameters)
        {
            int count = (int)parameters[0];
            string robberID = (string)parameters[1];
            // Key 3 must be a key of the product table, or the lookup throws KeyNotFoundException.
            string iconType = (string)parameters[3];
            var chat = UIManager.instance.winMissionChat;

            if (!string.IsNullOrEmpty(robberID))
            {
                if (parameters.ContainsKey(2))
                {
                    int lostCount = (int)parameters[2];
                    string text="ui_Rob_OranDance_Message1";
                    text = UITextLib.Text(text);
                    // Unlike the other rob messages, the product name comes before the lost count
                    // here.
                    chat.StartChat(string.Format(text, count, UITextLib.Text(_ExcelSet.Instance.product.Items[iconType].item), lostCount), robberID);
                }
                else
                {
                    string text = "ui_OranDance_Message1";
                         text = UITextLib.Text(text);
                         chat.StartChat(string.Format(text, count.ToString(), UITextLib.Text(_ExcelSet.Instance.product.Items[iconType].item)), robberID);
                }
            }
        }
        /// <summary>
        /// Key 0 is the robber id; nothing is shown when it is null or empty.
        /// </summary>
        public void Response_TrainingPlace(Dictionary<byte, object> parameters)
        {
            string robberID = (string)parameters[0];
            var chat = UIManager.instance.winMissionChat;

            if (!string.IsNullOrEmpty(robberID))
            {
               chat.StartChat("训练完成", robberID);
            }            
        }
    }
}
