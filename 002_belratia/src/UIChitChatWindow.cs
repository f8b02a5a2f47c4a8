using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;

/// <summary>
/// Chat window. Lines are kept per channel (range) and the label shows the selected channel.
/// Sending goes through ChitChatHelper, which also echoes the line here.
/// </summary>
public class UIChitChatWindow : UIWindow
{
    const int maxLines = 30;

    public UILabel labChat;
    public UIInput inputChat;

    /// <summary>
    /// Selected channel, an OperationCode.C2SChitChat value; messages are sent on it.
    /// </summary>
    public byte rangeType = (byte)OperationCode.C2SChitChat.world;

    Dictionary<byte, List<string>> _lines = new Dictionary<byte, List<string>>();

    /// <summary>
    /// Adds "name: text" to the channel range. The oldest line goes once a channel holds maxLines.
    /// </summary>
    public void AddFormatInfo(byte range, string name, string text)
    {
        List<string> lines;
        if (!_lines.TryGetValue(range, out lines))
        {
            lines = new List<string>();
            _lines[range] = lines;
        }
        lines.Add(string.Format("{0}: {1}", name, text));
        if (lines.Count > maxLines)
            lines.RemoveAt(0);

        if (range == rangeType)
            RefreshInfo();
    }

    public override void RefreshInfo()
    {
        List<string> lines;
        labChat.text = _lines.TryGetValue(rangeType, out lines) ? string.Join("\n", lines.ToArray()) : string.Empty;
    }

    void OnClick_Send(GameObject sender)
    {
        string text = inputChat.text.Trim();
        if (text.Length == 0)
            return;
        inputChat.text = string.Empty;
        ChitChatHelper.Instance.SendInfo_C2S(text);
    }

    void OnClick_World(GameObject sender)
    {
        rangeType = (byte)OperationCode.C2SChitChat.world;
        RefreshInfo();
    }

    void OnClick_Whisper(GameObject sender)
    {
        rangeType = (byte)OperationCode.C2SChitChat.whisper;
        RefreshInfo();
    }

    void OnClick_Close(GameObject sender)
    {
        Close();
    }
}
