using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ExitGames.Client.Photon;
using UnityEngine;
using cslib;
using elnovik;

namespace belratia.client
{
    public class GsLogin : ClientGameState
    {
        /// <summary>
        /// headList is a read-only view over this list, so callers see later Clear and Add calls.
        /// </summary>
        List<AccountHead> _headList = new List<AccountHead>();
        public ReadOnlyCollection<AccountHead> headList { get { return _headList.AsReadOnly(); } }
        /// <summary>
        /// Stands in until the server sends a head list; its nickname is filled on every OnEnter.
        /// </summary>
        public AccountHead defaultHead = new AccountHead(uint.MaxValue);

        /// <summary>
        /// True from Connect until the head list arrives or the link drops.
        /// </summary>
        public bool quering { get; set; }
        public string gcUserName { get; set; }
        public string gcUserNumId { get; set; }

        protected override void OnQueue()
        {
            base.OnQueue();

            //RequestLogout after register OnStatusChanged
            //in case attach onto login state before leaving Game and miss status change
            Client.instance.RequestLogout();
        }

        protected override void OnEnter(State prev)
        {
            base.OnEnter(prev);

            defaultHead.nickname = UITextLib.Text("ui_Base_NewPlayer");
            ScenesManager.instance.ChangeSceneTo("Login", OnSceneLoaded);
        }

        void OnSceneLoaded()
        {
            // Per-account singletons are reset before reconnecting, so no data from a previous
            // session carries over.
            AccountSet.Instance.Reset();
            StoreHelper.Instance.Reset();
            ChargeHelper.Instance.Reset();
            MailHelper.Instance.Reset();
            
            // Queued messages from the old connection are dropped before ReConnect, so they are
            // never applied to the new session.
            Client.instance.ClearMessageQueue();
            Client.instance.ReConnect(Client.instance.serverInfo);
        }
        
        public override void OnStatusChanged(StatusCode statusCode)
        {
            switch(statusCode)
            {
                case StatusCode.Connect:
                    // With a gcUserNumId already known, the client joins directly; otherwise the
                    // GC login runs first.
                    if(gcUserNumId != null) {
                        Client.instance.JoinServer(true);
                    }else{
                        Client.instance.JavaRequest_GcLogin();
                    }

                    quering = true;
                break;

                case StatusCode.Disconnect:
                    quering = false;
                break;
            }
        }

        /// <summary>
        /// Every value must be an AccountHead. An empty reply clears the list but keeps the
        /// previous defaultHead.
        /// </summary>
        public void Response_AccountHeadList(Dictionary<byte, object> parameters)
        {
            _headList.Clear();

            if(parameters.Count > 0)
            {
                foreach(KeyValuePair<byte, object> pair in parameters)
                {
                    _headList.Add((AccountHead)pair.Value);
                }

                // The first head in enumeration order becomes the default.
                defaultHead = headList[0];
            }

            quering = false;
        }

        //by account id
        public void Login(uint id)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // Key 0 selects the login mode: 0 logs in by account id, 1 by name and password.
            parameters[0] = 0;
            parameters[1] = (int)id;
            Client.instance.SendRequest((byte)OperationCode.C2S.login, parameters);
            UIMessage.instance.ShowWaiting(true);
        }

        public void Login(string name, string password)
        {
            string md5 = null;
            
            // A null password is sent as a null hash rather than hashed.
            if(password != null){
                md5 = cslib.MD5Helper.GetMd5Sign(password, Encoding.UTF8);
            }

            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = 1;
            parameters[1] = name;
            parameters[2] = md5;

            Client.instance.SendRequest((byte)OperationCode.C2S.login, parameters);
        }

        /// <summary>
        /// Deletes the first head, so headList must not be empty; an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Delete()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[0] = (int)(headList[0]).id;

            Client.instance.SendRequest((byte)OperationCode.C2S.deleteAccount, parameters);
        }
    }
}
