using UnityEngine;
using elnovik.excel;
using elnovik;

public class UIEquipNotice : UIWindow 
{
    public EquipNode equipNode;
    public bool showEquipButton;
    public UISprite icoEquip;
    public UILabel labEquip;
    public UILabel labLv;
    public GameObject btEquip;
	public UISprite icoTitle;
	public GameObject posFx;
	
	private GameObject _fx;
	
	
    public override void RefreshInfo()
    {
        labLv.enabled = false;
        btEquip.SetActive(showEquipButton);
        icoEquip.spriteName = equipNode.equip.name;
		icoEquip.MakePixelPerfect();
        labEquip.text = string.Format(UITextLib.Text("ui_Prompt_EquipUp"), UITextLib.Text(equipNode.equip.name));
		
		// Level 1 means the equip was just made; higher levels mean it was upgraded.
		if(equipNode.level == 1)
		{
			icoTitle.spriteName = "CharMakeSuccess";
		}
		else
		{
			icoTitle.spriteName = "CharIntensifySuccess";
		}
		icoTitle.MakePixelPerfect();
    }

    /// <summary>
    /// The effect is created once, then replayed on later opens.
    /// </summary>
    protected override void OnOpen()
    {
		//装备升级光效
		if (_fx ==null) _fx = FxLibrary.AddFx(posFx, "fxUiShine");
		else _fx.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// The level label is hidden in RefreshInfo and only filled and shown here.
    /// </summary>
    protected override void OnOpened()
    {
        labLv.enabled = true;
        labLv.text = equipNode.level.ToString();
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query ("sfxActionSucceed"));
    }

    void OnClick()
    {
        Close();
    }

    /// <summary>
    /// At main tutorial keys 41, 44, 55 and 65, closing goes back one UI and shows help "equip1" to
    /// "equip4" in that order; other keys do nothing more.
    /// </summary>
    protected override void OnClosed()
    {
        if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main) == 41)
        {
            SceneBase.instance.BackUI();
            UIMessage.instance.winHelp.Show("equip1");
        }
        else if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main) == 44)
        {
            SceneBase.instance.BackUI();
            UIMessage.instance.winHelp.Show("equip2");
        }
        else if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main) ==  55)
        {
            SceneBase.instance.BackUI();
            UIMessage.instance.winHelp.Show("equip3");
        }
        else if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main) == 65)
        {
            SceneBase.instance.BackUI();
            UIMessage.instance.winHelp.Show("equip4");
        }
    }
}
