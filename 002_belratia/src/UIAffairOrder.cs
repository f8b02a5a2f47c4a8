using cslib;
using belratia.client;
using elnovik;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero card for daily affairs: a click spins the card, and after the spin the affair request goes
/// to the server.
/// </summary>
public class UIAffairOrder : MonoBehaviour
{
	public UISprite icoHero;

	public UILabel labHeroName;

	public GameObject objRotate;

	public UILabel labHeroLv;

	public ClientHero thisHero;

	private bool _locked;

	private bool _isEnable;

	private bool _rotate;

	private int _rh;

	private ClientAccount selfAccount = AccountSet.Instance.self;

	public void Refresh(ClientHero hero)
	{
		this.thisHero = hero;
		this._rotate = false;
		this.RefreshState();
		this.objRotate.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		this.labHeroName.text = ClientHero.GetHeroName(this.thisHero);
		this.labHeroLv.text = hero.level.ToString();
	}

	private void OnClick()
	{
		// Clicks are ignored while the hero is already used, the card is spinning, or the day's
		// affair slots are full.
		if (!this._isEnable || this._rotate || this._locked)
		{
			return;
		}
		this._rotate = true;
		this._rh = 0;
	}

	private void QueryAffairFromServer()
	{
		if (this.selfAccount.affairTimes <= 0)
		{
			UIMessage.instance.SendMes("Affair is Full!");
			return;
		}
		// Request 38 sends key 0 as the current dayAffairs count, used as the next slot, and key 1
		// as the hero id.
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[0] = this.selfAccount.dayAffairs.Count;
		dictionary[1] = this.thisHero.id;
		Client.instance.SendRequest((byte)OperationCode.C2S.queryAffair, dictionary);
	}

	private void Update()
	{
		if (this._rotate)
		{
			this.objRotate.transform.Rotate(Vector3.up, 10f * Time.deltaTime);
			this._rh++;
			// Counts frames, not time: the request goes out on the 19th frame after the click, so
			// the delay depends on frame rate.
			if (this._rh > 18)
			{
				this.QueryAffairFromServer();
				this._rotate = false;
				this._rh = 0;
				this.objRotate.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
			}
		}
	}

	private void RefreshState()
	{
		// Locked once more than 2 day affairs exist.
		this._locked = (this.selfAccount.dayAffairs.Count > 2);
		// A hero already used shows "bgAdvised", or "bgAccepted" when one of today's affairs names
		// this hero's id.
		if (this.thisHero.affaired == 1)
		{
			this.icoHero.spriteName = "bgAdvised";
			this._isEnable = false;
			foreach (KeyValuePair<int, DayAffair> current in this.selfAccount.dayAffairs)
			{
				if (current.Value.HeroExcelID == this.thisHero.id)
				{
					this.icoHero.spriteName = "bgAccepted";
					break;
				}
			}
		}
		else
		{
			this._isEnable = true;
			this.icoHero.spriteName = ClientHero.GetHeroRes(this.thisHero);
		}
		this.icoHero.MakePixelPerfect();
	}
}
