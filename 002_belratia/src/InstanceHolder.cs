using System.Collections;
using System.Collections.Generic;
using cslib;
using UnityEngine;
using belratia.client;

public class InstanceHolder : MonoBehaviour
{
    void Awake()
    {
        SingletonMonoBehaviour<AppLog>.Instance.Init();
        Singleton<SingletonServerAllList>.Instance.Init();
        Singleton<PluginTool>.Instance.Init();
        // Tables load only after the bundle manager reports that init is complete, because
        // ExcelSet.Setup reads from the data bundle first.
        Singleton<BundleManager>.Instance.initComplete += InitTable;
    }

    private ExcelSet tables;
    private XmlSet configs;

    void InitTable()
    {
        // If the data bundle fails to initialize, no tables, configs or server data are loaded.
        if (Singleton<BundleManager>.Instance.InitDataBundle())
        {
            StartCoroutine(InitData());
        }
    }
    IEnumerator InitData()
    {
        tables = new ExcelSet();
        tables.Setup();
        // The waits spread loading over several frames. Configs load only after all tables, and
        // server data loads last.
        yield return new WaitForSeconds(0.5f);
        configs = new XmlSet();
        configs.Setup();
        yield return new WaitForSeconds(0.2f);
        serverData=new ServerData();
        serverData.Initialize();
    }

    private ServerData serverData;
}
