using UnityEngine;
using elnovik;

/// <summary>
/// Ground marker under a battle hero showing the side staked on, for a few seconds.
/// </summary>
public class HeroStakePrompt : MonoBehaviour
{
    public GameObject objLeft;
    public GameObject objRight;

    float _leftTime;

    void Start()
    {
        if (_leftTime <= 0f)
            Hide();
    }

    /// <summary>
    /// Marks the side of type for stayTime seconds; isHost tells whether the hero's troop hosts the
    /// bout (the attacker) or answers it, and picks the attack or defence icon of that side, as
    /// UIHelpHero.ShowStakeResult does.
    /// </summary>
    public void Show(Stake.Type type, bool isHost, int stayTime)
    {
        objLeft.SetActive(type == Stake.Type.left);
        objRight.SetActive(type == Stake.Type.right);
        UISprite icon = (type == Stake.Type.left ? objLeft : objRight).GetComponent<UISprite>();
        if (icon != null && type != Stake.Type.none)
            icon.spriteName = type == Stake.Type.right ? (isHost ? "icoStake_Horizontal" : "icoStake_HorDefence")
                : (isHost ? "icoStake_Vertical" : "icoStake_VerDefence");
        _leftTime = stayTime;
    }

    void Update()
    {
        if (_leftTime <= 0f)
            return;
        _leftTime -= Time.deltaTime;
        if (_leftTime <= 0f)
            Hide();
    }

    void Hide()
    {
        objLeft.SetActive(false);
        objRight.SetActive(false);
    }
}
