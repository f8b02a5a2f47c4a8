using UnityEngine;
using belratia.client;

public class HeroDragDropObj : MonoBehaviour {
    public UISprite iconHero;
    public int      index;
    public ClientGarrison garrisonClone { get { return UIManager.instance.garrisonRoot.garrisonClone; } }
    /// <summary>
    /// Reads the hero in slot index of the root window's cloned garrison.
    /// </summary>
    public ClientHero hero { get { return garrisonClone.groups[index].hero as ClientHero; } }
}
