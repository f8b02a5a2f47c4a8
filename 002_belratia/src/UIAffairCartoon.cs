using UnityEngine;

public class UIAffairCartoon : TinyUpdate
{
	public UISprite icoRole;

	public UIDoAffairWindow winDoAffair;

	public UITweener tw;

	private string _icoName;

	private bool _start;

	/// <summary>
	/// Types 2, 3 and 5 to 8, and unknown types, all use affairRole_1. _start makes OnTinyUpdate
	/// begin flashing the sprite.
	/// </summary>
	public void StartCartoon(int type)
	{
		if (this.icoRole == null)
		{
			return;
		}
		this.icoRole.spriteName = this.RoleName(type);
		this._start = true;
		this._icoName = this.icoRole.spriteName;
		if (this.tw != null)
		{
			this.tw.Play(true);
			// The tween finds EndCartoon by this name and sends it to eventReceiver, so renaming
			// EndCartoon breaks the callback.
			this.tw.callWhenFinished = "EndCartoon";
			this.tw.eventReceiver = base.gameObject;
		}
	}

	private string RoleName(int type)
	{
		switch (type)
		{
		case 1:
			return "affairRole_2";
		case 2:
		case 3:
			return "affairRole_1";
		case 4:
			return "affairRole_3";
		case 5:
		case 6:
		case 7:
		case 8:
			return "affairRole_1";
		default:
			return "affairRole_1";
		}
	}

	/// <summary>
	/// Restores the base sprite, because flashing may have left the "_" variant showing.
	/// </summary>
	private void EndCartoon()
	{
		this._start = false;
		this.icoRole.spriteName = this._icoName;
		this.winDoAffair.SendAffairMessage();
	}

	private void OnDisable()
	{
		if (this.tw != null)
		{
			this.tw.Reset();
		}
	}

	/// <summary>
	/// Each tick swaps between the sprite name and the same name plus "_", so both sprites must
	/// exist in the atlas.
	/// </summary>
	public override void OnTinyUpdate(float deltaTime)
	{
		if (!this._start)
		{
			return;
		}
		if (this.icoRole.spriteName == this._icoName)
		{
			this.icoRole.spriteName = this._icoName + "_";
		}
		else
		{
			this.icoRole.spriteName = this._icoName;
		}
		this.icoRole.MakePixelPerfect();
	}
}
