using cslib;
using UnityEngine;
using System.IO;

/// <summary>
/// Servers the player has logged into. They are stored as text in the local data folder and loaded
/// once, on first use.
/// </summary>
public class SingletonLastLoginList : Singleton<SingletonLastLoginList>
{
    ServerInfo _LastSelectedServerInfo = null;
    private ServerList SList = new ServerList();
    private const string KEY_LAST_LOGIN_LIST = "login_list.ab";
    bool bInit = false;
    public ServerList InstanceList { get { return SList; } }

    /// <summary>
    /// Runs Init lazily. A server chosen through SelecteServer wins; otherwise the first stored
    /// entry with a non-empty address is used. A null result is not cached, so the query repeats on
    /// each read.
    /// </summary>
    public ServerInfo LastServerInfo
    {
        get
        {
            if (!bInit)
            {
                Init();
            }
            if (_LastSelectedServerInfo != null) return _LastSelectedServerInfo;
            _LastSelectedServerInfo = InstanceList.Query(si => !string.IsNullOrEmpty(si.addr));

            return _LastSelectedServerInfo;
        }
    }

    private string save_path
    {
        get
        {
            return Singleton<BundleManager>.Instance.LocalDataDir + KEY_LAST_LOGIN_LIST;
        }
    }

    public void Init()
    {
        if (!bInit)
        {
            string str = Load();
            if (!string.IsNullOrEmpty(str))
            {
                InstanceList.LoadXml(str);
            }
            bInit = true;
        }
    }

    /// <summary>
    /// Only servers present in the full list are recorded. An unknown address and port pair is
    /// ignored and nothing is saved.
    /// </summary>
    public void AddServer(string addr, int port)
    {
        ServerInfo ser = Singleton<SingletonServerAllList>.Instance.InstanceList.Query(s => s.addr == addr && s.port == port);
        if (ser != null)
        {
            InstanceList.Update(ser);
            Save();
        }
    }

    public delegate void SelectedServerChange(ServerInfo si);
    public event SelectedServerChange ChangeEvent;
    /// <summary>
    /// Sets the selection without saving it; ChangeEvent listeners receive the new server.
    /// </summary>
    public void SelecteServer(ServerInfo si)
    {
        _LastSelectedServerInfo = si;
        if (ChangeEvent != null)
        {
            ChangeEvent(si);
        }
    }

    public string Load()
    {
        // A missing file yields an empty string, which Init treats as no history.
        if (!PathUtility.CheckFileExist(save_path)) return string.Empty;
        using (FileStream fsRead = System.IO.File.Open(save_path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
            StreamReader sr = new StreamReader(fsRead);
            string ret = sr.ReadToEnd();
            sr.Close();

            AppLog.DebugFormat("Load KEY:" + ret);

            return ret;
        }
    }

    public void Save()
    {
        string cstr = SList.ToString();

        AppLog.DebugFormat("Save KEY:" + cstr);

        // Deleting first makes the write start on an empty file, so shorter text leaves no
        // trailing bytes from the old content.
        if (System.IO.File.Exists(save_path))
        {
            System.IO.File.Delete(save_path);
        }
        using (FileStream fsRead = System.IO.File.Open(save_path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
            StreamWriter sw = new StreamWriter(fsRead);
            sw.Write(cstr);
            sw.Flush();
            sw.Close();
        }
    }


}
