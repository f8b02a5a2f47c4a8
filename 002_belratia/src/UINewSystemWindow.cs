using elnovik;
using UnityEngine;

public class UINewSystemWindow : UIWindow
{
    public enum SystemType
    {
        Mission,
        Battle,
        RandomWar,
        HeroAdvance,
        Friend,
        MainSkill
    }

    private SystemType _type;

    public UINewSys_Normal winMission;
    public UINewSys_Normal winBattle;
    public UINewSys_Normal winRandomWar;
    public UINewSys_Normal winHeroAdvance;
    public UINewSys_Normal winFriend;
    public GameObject posFx;

    public UILabel lbDesc;

    private GameObject _fx;

    public void Show(SystemType type)
    {
        // Set before Open, since RefreshInfo picks the text and child window from _type.
        _type = type;
        Open();
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxBuildComplete"));

        // The effect is created once and replayed on later calls.
        if (_fx == null)
        {
            _fx = FxLibrary.AddFx(posFx, "fxGetHeroStar");
        }
        else
        {
            _fx.GetComponent<ParticleSystem>().Play();
        }
    }

    public override void RefreshInfo()
    {
        // MainSkill has no case: the description keeps its previous text and no child window
        // opens.
        switch (_type)
        {
            case SystemType.Mission:
                lbDesc.text = UITextLib.Text("ui_NewSysterm_Mission01");
                OpenChildWindow(this.winMission);
                break;
            case SystemType.Battle:
                lbDesc.text = UITextLib.Text("ui_NewSysterm_Battle01");
                OpenChildWindow(this.winBattle);
                break;
            case SystemType.RandomWar:
                lbDesc.text = UITextLib.Text("ui_NewSysterm_War01");
                OpenChildWindow(this.winRandomWar);
                break;
            case SystemType.HeroAdvance:
                lbDesc.text = UITextLib.Text("ui_NewSysterm_HeroAdvance01");
                OpenChildWindow(this.winHeroAdvance);
                break;
            case SystemType.Friend:
                lbDesc.text = UITextLib.Text("ui_NewSysterm_Friend01");
                OpenChildWindow(this.winFriend);
                break;
            default:
                break;
        }
    }

    public void StartPlay()
    {
        // Plays the animation of the child window chosen by _type; MainSkill plays nothing.
        switch (_type)
        {
            case SystemType.Mission:
                winMission.StartPlay();
                break;
            case SystemType.Battle:
                winBattle.StartPlay();
                break;
            case SystemType.RandomWar:
                winRandomWar.StartPlay();
                break;
            case SystemType.HeroAdvance:
                winHeroAdvance.StartPlay();
                break;
            case SystemType.Friend:
                winFriend.StartPlay();
                break;
            default:
                break;
        }
    }
}
