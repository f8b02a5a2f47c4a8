using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// A list of servers kept as XML text:
/// &lt;serverlist url="..."&gt;&lt;server id="1" addr="127.0.0.1" port="5055" isDefault="1"/&gt;...&lt;/serverlist&gt;.
/// url is where the full list is downloaded from.
/// </summary>
public class ServerList
{
    List<ServerInfo> _servers = new List<ServerInfo>();

    public string url { get; private set; }

    /// <summary>
    /// Merges the servers of the text into the list: a server whose id is listed already replaces
    /// that entry in place, and others are appended in document order. The list's url changes only
    /// when the text gives one.
    /// </summary>
    public void LoadXml(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        if (root.HasAttribute("url"))
        {
            url = root.GetAttribute("url");
        }
        foreach (XmlElement elm in root.GetElementsByTagName("server"))
        {
            ServerInfo si = new ServerInfo();
            si.id = elm.GetAttribute("id");
            si.addr = elm.GetAttribute("addr");
            si.port = elm.HasAttribute("port") ? Convert.ToInt32(elm.GetAttribute("port")) : 0;
            si.isDefault = elm.HasAttribute("isDefault") && Convert.ToInt32(elm.GetAttribute("isDefault")) > 0;

            int index = _servers.FindIndex(s => s.id == si.id);
            if (index >= 0)
            {
                _servers[index] = si;
            }
            else
            {
                _servers.Add(si);
            }
        }
    }

    /// <summary>
    /// The first server, in list order, that matches; null when none does.
    /// </summary>
    public ServerInfo Query(Func<ServerInfo, bool> match)
    {
        return _servers.FirstOrDefault(match);
    }

    /// <summary>
    /// Puts the server first, removing any entry with its id, so the list runs from the most
    /// recently updated server to the oldest.
    /// </summary>
    public void Update(ServerInfo si)
    {
        _servers.RemoveAll(s => s.id == si.id);
        _servers.Insert(0, si);
    }

    /// <summary>
    /// The list as the XML text that LoadXml reads.
    /// </summary>
    public override string ToString()
    {
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("serverlist");
        if (url != null)
        {
            root.SetAttribute("url", url);
        }
        foreach (ServerInfo si in _servers)
        {
            XmlElement elm = doc.CreateElement("server");
            elm.SetAttribute("id", si.id);
            elm.SetAttribute("addr", si.addr);
            elm.SetAttribute("port", si.port.ToString());
            elm.SetAttribute("isDefault", si.isDefault ? "1" : "0");
            root.AppendChild(elm);
        }
        doc.AppendChild(root);
        return doc.OuterXml;
    }
}
