using UnityEngine;
using belratia;
using elnovik;
using belratia.client;

/// <summary>
/// Tutorial hero figure that plays drill animations and shows stake prompts, stake results and chat
/// messages.
/// </summary>
public class UIHelpHero : MonoBehaviour
{
	public UIMessageWindow winStakeResult;
	public UIHelpStakeWindow winStakePrompt;

	public UIMessageWindow winChat;

	public Animation aiHero;

	public AudioClip sfxAttack;
	public AudioClip sfxDefense;

	public void ShowStakePrompt(bool isAttacker, float stayTime)
	{
		winStakePrompt.isAttack = isAttacker;
		winStakePrompt.stayTime = stayTime;
		winStakePrompt.Open ();
	}

	/// <summary>
	/// Stake types other than Horizontal and Vertical keep the previous icon.
	/// </summary>
	public void ShowStakeResult(Stake.Type type, bool isAttacker, float stayTime)
	{
		switch (type) {
		case Stake.Type.right: 
			if (isAttacker) {
				winStakeResult.icoMes.spriteName = "icoStake_Horizontal";
			} else {
				winStakeResult.icoMes.spriteName = "icoStake_HorDefence";
			}
			break;
		case Stake.Type.left:
			if (isAttacker) {
				winStakeResult.icoMes.spriteName = "icoStake_Vertical";
			} else {
				winStakeResult.icoMes.spriteName = "icoStake_VerDefence";
			}
			break;
		default: break;
		}
		winStakeResult.icoMes.MakePixelPerfect ();
		winStakeResult.Open ();
	}

	public void ShowChat(string _text, float stay_time)
	{
		winChat.labMes.text = _text;
		winChat.stayTime = stay_time;
		winChat.Open();
	}

	/// <summary>
	/// isRight means the player answered correctly. Roles mirror each other: a correct attack plays
	/// attack2 on self and hit on the enemy, and a correct defence plays defense on self and
	/// attack2 on the enemy. hit plays sfxAttack, defense plays sfxDefense, and every animation
	/// returns to idle.
	/// </summary>
	public void PlayAnim(UIHelpBattle.DrillType dType, bool isSelf, bool isRight)
	{
		string animName;
		if (dType == UIHelpBattle.DrillType.Attack) {
			if (isSelf) {
				if (isRight)
					animName = "attack2";
				else 
					animName = "attack0";
			} else {
				if (isRight) {
					animName = "hit";
					SfxLibrary.instance.PlaySound(sfxAttack);
				} else {
					animName = "defense";
					SfxLibrary.instance.PlaySound(sfxDefense);
				}
			}
		} else {
			if (isSelf) {
				if (isRight) {
					animName = "defense";
					SfxLibrary.instance.PlaySound(sfxDefense);
				}else {
					animName = "hit";
					SfxLibrary.instance.PlaySound(sfxAttack);
				}
			} else {
				if (isRight)
					animName = "attack2";
				else 
					animName = "attack0";
			}
		}
		aiHero.CrossFade (animName);
		aiHero.CrossFadeQueued ("idle");
	}
}
