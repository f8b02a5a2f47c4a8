using UnityEngine;
using cslib;

/// <summary>
/// UI遮罩
/// </summary>
public class UIMask : MonoBehaviour {
	private bool _isEnable = true;

    void  OnEnable()
    {
		// While the tutorial forces control, the mask ignores taps.
		EnableMask(!TutorialLib.forceCtrl);
    }

	void OnDisable()
	{
		EnableMask(false);
	}
	
	void OnClick()
	{
		if(_isEnable == false)
		{
			return;
		}
		//建筑
		if(BuildingControler.currentSelected != null)
		{
			BuildingControler.currentSelected.controller.CancleSelected();
			EnableMask(false);
			return;
		}
		else if(SceneBase.currentFocus != null)
		{
			SceneBase.instance.BackUI();
			EnableMask(false);
			return;
		}

	}
	public void EnableMask(bool isEnable)
	{
		_isEnable = isEnable;
		if(isEnable == true)
		{
			UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.Click_Back);
		}
		else
		{
			UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.None);
		}
	}
}
