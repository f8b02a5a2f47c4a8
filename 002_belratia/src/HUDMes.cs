using UnityEngine;

/// <summary>
/// Floating messages with an icon over a HUD point, e.g. a resource change over a building.
/// </summary>
public class HUDMes : MonoBehaviour
{
    public HUDText hudText;
    public UISprite icoMes;

    /// <summary>
    /// Shows mes (a text or a number) in color for stayDuration seconds, next to the icon icoName.
    /// </summary>
    public void Add(string icoName, object mes, Color color, float stayDuration)
    {
        if (!string.IsNullOrEmpty(icoName))
            icoMes.spriteName = icoName;
        hudText.Add(mes, color, stayDuration);
    }
}
