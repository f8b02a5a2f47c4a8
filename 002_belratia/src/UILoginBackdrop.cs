using UnityEngine;
using static PhotonClient;

public class UILoginBackdrop : MonoBehaviour {
    private belratia.client.GsLogin gsLogin { get { return Client.instance.gsLogin; } }

    // Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    /// <summary>
    /// A tap starts the login request only while connected and before a user id is known. Later
    /// taps do nothing.
    /// </summary>
    void OnClick()
    {
        if (Client.instance.NetState == ClientState.Connected && gsLogin.gcUserNumId == null)
        {
            Client.instance.JavaRequest_GcLogin();
        }
    }
}
