using UnityEngine;
using elnovik;

/// <summary>
/// One buff icon of a hero in the battle skill panel, with the bouts it has left.
/// </summary>
public class UIBattleBuffItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel labTime;

    public Buff buff { get; private set; }

    /// <summary>
    /// A permanent buff shows no count.
    /// </summary>
    public void Show(Buff _buff)
    {
        buff = _buff;
        icon.spriteName = buff.template != null ? buff.template.icon : string.Empty;
        labTime.text = buff.permanent ? string.Empty : buff.time.ToString();
        NGUITools.SetActive(this.gameObject, true);
    }
}
