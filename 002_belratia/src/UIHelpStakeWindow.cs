using UnityEngine;

public class UIHelpStakeWindow : UIWindow
{
	public UIHelpBattle helpBt;

	public UISlider timerSlider;
	public UISlicedSprite colorSlider;

	public UISprite icoBout;

	public bool isAttack;

	private bool operate;

	public override void RefreshInfo ()
	{
		timerSlider.sliderValue = 0;
		if (isAttack) {
			colorSlider.color = Color.white;
			icoBout.spriteName = "icoAp"; 
		} else {
			colorSlider.color = Color.green;
			icoBout.spriteName = "icoDp"; 
		}
		operate = false;
	}

	protected override void UpdateInfo ()
	{
		if (timerSlider != null && this.state == State.Opened) {
			// The slider fills from 0 to 1 over stayTime.
			timerSlider.sliderValue = _openedTime / stayTime;
		}
	}

	/// <summary>
	/// While operate is false, closing reopens the window with a two-second timer.
	/// </summary>
	protected override void OnClosed ()
	{
		if (!operate) {
			stayTime = 2;
			Open ();
		}
	}
}
