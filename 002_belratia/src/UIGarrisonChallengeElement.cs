using UnityEngine;
using belratia.client;

public class UIGarrisonChallengeElement : MonoBehaviour {

    public enum Camp:byte {
        PLAYER = 1,
        ENEMY = 2,
    }
    public UISprite       iconHero;
    public UILabel        labHeroName;
    public Camp           camp;

    void OnClick() {
        if(camp == Camp.ENEMY)
            return;
    }

    /// <summary>
    /// A null hero shows the lock icon and a commander label with the absence text in red.
    /// </summary>
    public void refresh(ClientHero hero){
        if (hero == null) {
            iconHero.spriteName = "icoLock";
            labHeroName.text = string.Format("{0}:[ff0000]{1}", UITextLib.Text("ui_base_Commander"),UITextLib.Text("ui_base_Absence"));
        } else {
            iconHero.spriteName = hero.template.prefab;
            labHeroName.text = string.Format("{0}:{1}", UITextLib.Text("ui_base_Commander"),ClientHero.GetHeroName(hero));
        }
    }
}
