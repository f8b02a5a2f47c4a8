using cslib;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds every known game server. The bundled list is read first and supplies the url, and the
/// downloaded list is then loaded into the same list.
/// </summary>
public class SingletonServerAllList : Singleton<SingletonServerAllList>
{
    private ServerList SList = new ServerList();
    public ServerList InstanceList { get { return SList; } }

    public void Init()
    {
        LoadLocalXml();
    }

    private void LoadLocalXml()
    {
        TextAsset ta = null;
        ta = Resources.Load("Data/serverlist") as TextAsset;
        if (ta != null)
        {
            string xmlString = ta.text;

            SList.LoadXml(xmlString);
            LoadServerList();
        }
    }

    private void LoadServerList()
    {
        WWWDownload wwwDownload = WWWDownload.New();
        wwwDownload.Download(SList.url, www =>
        {
            AppLog.DebugFormat("Load List:" + www.text);
            SList.LoadXml(www.text);
            // The default server is connected and selected only when no server has been
            // remembered.
            if (Singleton<SingletonLastLoginList>.Instance.LastServerInfo == null)
            {
                var si = SList.Query(m => m.isDefault);
                if (si != null)
                {
                    Client.instance.ReConnect(si);
                    Singleton<SingletonLastLoginList>.Instance.SelecteServer(si);
                }
            }
        });
    }


}
