using UnityEngine;
using belratia.client;
using elnovik;
using static elnovik.OperationCode;
using System.Collections.Generic;

namespace belratia.client
{
    /// <summary>
    /// Domain (territory) screen state; sends domain queries and applies the replies to
    /// ServerData.instance.domainTree and the frame windows.
    /// </summary>
    public class GsDomain : ClientGameState
    {
        public UIDomainFrame domainFrame;

        /// <summary>
        /// Replies are held from the moment this state is queued until the Domain scene has loaded,
        /// so Response_Domain never runs before domainFrame is assigned.
        /// </summary>
        protected override void OnQueue()
        {
            base.OnQueue();

            Client.instance.SuspendResponse();
        }

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);

            ScenesManager.instance.ChangeSceneTo("Domain", OnDomainSceneLoaded);
        }

        void OnDomainSceneLoaded()
        {
            // Must come before ResumeResponse: held replies are dispatched once responses resume,
            // and they all go through domainFrame.
            domainFrame = GameObject.Find("domain_FrameWindow").GetComponent<UIDomainFrame>();

            Client.instance.ResumeResponse();
        }

        public void Response_Domain(Dictionary<byte, object> parameters)
        {
            // Key 0 carries the sub-operation as a boxed int, so it is unboxed to int before the
            // enum cast.
            var param = (S2CDomain)(int)parameters[0];

            switch (param)
            {
                case S2CDomain.Focus:
                    // Key 1 present means the server named a city to operate on; absent means the
                    // world view is opened instead.
                    if(parameters.ContainsKey(1))
                    {
                        string cityID = (string)parameters[1];
                        // Ids must exist in domainTree; an unknown id throws KeyNotFoundException.
                        DomainCity city = ServerData.instance.domainTree.cities[cityID];

                        domainFrame.provinceWindow.rovince = city.county.province;
                        domainFrame.countyWindow.county = city.county;

                        domainFrame.countyWindow.Open();
                    }else{
                        domainFrame.worldWindow.Open();
                    }
                    break;
                case S2CDomain.CountyInfo:
                    {
                        string countyID = (string)parameters[1];
                        // The account id travels as a boxed int and is reinterpreted as uint.
                        uint accountID = (uint)(int)parameters[2];
                        string accountNickname = (string)parameters[3];

                        DomainCounty county = ServerData.instance.domainTree.counties[countyID];
                        county.accountID = accountID;
                        county.accountNickname = accountNickname;

                        domainFrame.RefreshCounty(county);
                    }
                    break;
                case S2CDomain.CityInfo:
                    {
                        string cityID = (string)parameters[1];

                        DomainCity city = ServerData.instance.domainTree.cities[cityID];
                        city.accountID = (uint)(int)parameters[2];
                        city.accountNickname = (string)parameters[3];
                        city.garrisonKey = (int)parameters[4];
                        // Keys 5 to 7 fill hero slots 0 to 2, so city.heroes needs room for three
                        // entries.
                        city.heroes[0] = (string)parameters[5];
                        city.heroes[1] = (string)parameters[6];
                        city.heroes[2] = (string)parameters[7];
                        
                        domainFrame.RefreshCity(city);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the province id; the reply comes back as S2CDomain.CountyInfo.
        /// </summary>
        public void QueryCountiesData(DomainProvince province)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = C2SDomain.QueryCounties;
            parameters[1] = province.id;
            Client.instance.SendRequest((byte)OperationCode.C2S.domain, parameters);
        }

        public void QueryCitiesData(DomainCounty county)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = C2SDomain.QueryCities;
            parameters[1] = county.id;
            Client.instance.SendRequest((byte)OperationCode.C2S.domain, parameters);
        }

        /// <summary>
        /// Asks whether the city can be operated on; the reply is handled under
        /// S2CDomain.Focus.
        /// </summary>
        public void RequestOperate(DomainCity city)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = C2SDomain.Operate;
            parameters[1] = city.id;
            Client.instance.SendRequest((byte)OperationCode.C2S.domain, parameters);
        }
    }
}
