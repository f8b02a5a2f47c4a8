using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// Action bar of a challenge: the attack or defence prompt of a stake, and the chat buttons that
/// shout or sneer at the opponent.
/// </summary>
public class UIBattleActionWindow : UIWindow
{
    public UIMessageWindow winStakePrompt;

    ClientBattle battle
    {
        get { return Client.instance.gsBattle.battle; }
    }

    /// <summary>
    /// Shows for stayTime seconds whether the player attacks (host) or defends in this stake.
    /// </summary>
    public void ShowStakePrompt(float stayTime, bool host)
    {
        winStakePrompt.icoMes.spriteName = host ? "icoAp" : "icoDp";
        winStakePrompt.stayTime = stayTime;
        OpenChildWindow(winStakePrompt, true);
    }

    void OnClick_Show(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        battle.bsChallenge.RequestChat(ChatType.show);
    }

    void OnClick_Sneer(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        battle.bsChallenge.RequestChat(ChatType.sneer);
    }
}
