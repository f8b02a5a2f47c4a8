using UnityEngine;

public class UINewSysSign : MonoBehaviour 
{
    private GameObject _objSign;

    public void Show(UINewSystemWindow.SystemType type)
    {
        // Keeps at most one sign per object; a second Show is ignored until the sign is destroyed.
        if (_objSign != null)
            return;

        switch (type)
        {
            case UINewSystemWindow.SystemType.Mission:
                _objSign = FxLibrary.AddFx(gameObject, "uiNewSign_Mission");
                break;
            case UINewSystemWindow.SystemType.Battle:
                _objSign = FxLibrary.AddFx(gameObject, "uiNewSign_Battle");
                break;
            case UINewSystemWindow.SystemType.RandomWar:
                _objSign = FxLibrary.AddFx(gameObject, "uiNewSign_War");
                break;
            case UINewSystemWindow.SystemType.HeroAdvance:
                _objSign = FxLibrary.AddFx(gameObject, "uiNewSign_Hero");
                break;
            case UINewSystemWindow.SystemType.Friend:
                // Friend reuses the hero sign effect; MainSkill and any other type add nothing.
                _objSign = FxLibrary.AddFx(gameObject, "uiNewSign_Hero");
                break;
            default:
                break;
        }
    }

    private void OnClick()
    {
        if (_objSign != null)
        {
            // Unity treats a destroyed object as null, so a later Show can add a new sign.
            GameObject.Destroy(_objSign);
        }
    }
}
