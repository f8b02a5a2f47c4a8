/// <summary>
/// One game server of the server lists.
/// </summary>
public class ServerInfo
{
    /// <summary>
    /// The server's id, handed to the platform when the player logs in there.
    /// </summary>
    public string id;
    public string addr;
    public int port;
    /// <summary>
    /// The server picked when no server has been remembered.
    /// </summary>
    public bool isDefault;

    /// <summary>
    /// The address the game connection goes to, "addr:port".
    /// </summary>
    public string gameAddr
    {
        get { return string.Format("{0}:{1}", addr, port); }
    }
}
