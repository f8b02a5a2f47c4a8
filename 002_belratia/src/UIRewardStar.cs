using UnityEngine;

/// <summary>
/// One reward star. UIBattleRewardWindow sets the icon to lit or dim and fills the info label.
/// </summary>
public class UIRewardStar : MonoBehaviour 
{
    // UIBuilder
    public UISprite icoStar;
    public UILabel labInfo;
}
