using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial drill where the player picks the correct one of two buttons, first to attack, then to
/// defend.
/// </summary>
public class UIHelpBattle : UIWindow
{
	public enum DrillType
	{
		Attack,
		Defence
	}

	public UIMessageWindow winMes;

	public UIHelpHero selfHero;
	public UIHelpHero enemyHero;

	public GameObject	btAttack_Left;
	public GameObject 	btAttack_Right;
	public GameObject 	btDefence_Left;
	public GameObject	btDefence_Right;

	public UILabel labMes;
	public UILabel labTit;

	public DrillType drillType;

	/// <summary>
	/// Each refresh reopens the message window and starts a new drill round.
	/// </summary>
	public override void RefreshInfo()
	{
		string message;
		if (drillType == DrillType.Attack) {
			message = UITextLib.Text ("help_attack_info");
		} else {
			message = UITextLib.Text ("help_defence_info");
		}

		winMes.labMes.text = message;

		winMes.Open(true);

		StartCoroutine (StartDrill ());
	}

	IEnumerator StartDrill()
	{
		string mes;
		if (drillType == DrillType.Attack) {
			mes = UITextLib.Text ("help_attack_startDrill");

			UIMessage.instance.SendMes(mes, UITextLib.MarkType.Red, 0.5f, UIMessage.MesType.Hud);
		} else {
			mes = UITextLib.Text ("help_defence_startDrill");
			
			UIMessage.instance.SendMes(mes, UITextLib.MarkType.Blue, 0.5f, UIMessage.MesType.Hud);
		}

		// The answer buttons appear one second after the prompt.
		yield return new WaitForSeconds (1f);

		btAttack_Left.SetActive (drillType == DrillType.Attack);
		btAttack_Right.SetActive (drillType == DrillType.Attack);
		btDefence_Left.SetActive (drillType == DrillType.Defence);
		btDefence_Right.SetActive (drillType == DrillType.Defence);
	}

	/// <summary>
	/// A failed round repeats the same drill. Passing attack moves on to defence. Passing defence
	/// starts the closing tutorial chat and stops the rounds.
	/// </summary>
	IEnumerator EndDrill(bool isRight)
	{
		selfHero.PlayAnim (drillType, true,isRight);
		enemyHero.PlayAnim (drillType, false,isRight);

		yield return new WaitForSeconds (1f);

		if (isRight) {
			UIMessage.instance.SendMes (UITextLib.Text ("help_drillsucceed"));
		} else {
			UIMessage.instance.SendMes (UITextLib.Text ("help_drillFail"));
		}


		if (drillType == DrillType.Attack) {
			if (isRight) {
				drillType = DrillType.Defence;
			} else {
				drillType = DrillType.Attack;
			}
		} else {
			if (isRight) {
				string[] chats = new string[]{"tutorial_0_9"};
				UIManager.instance.winMissionChat.StartChat (chats, "Hero_ZuoCi", "endGuide");
				yield break;
			} else {
				drillType = DrillType.Defence;
			}
		}

		this.RefreshInfo ();
	}

	/// <summary>
	/// The right button is correct for attack, the left for defence. Both buttons are hidden at
	/// once, so no second answer arrives while EndDrill runs.
	/// </summary>
	void OnClick_Input(GameObject sender)
	{
		if (drillType == DrillType.Attack) {
			StartCoroutine(EndDrill(sender == btAttack_Right));
			btAttack_Left.SetActive(false);
			btAttack_Right.SetActive(false);
		} else if (drillType == DrillType.Defence) {
			StartCoroutine(EndDrill(sender == btDefence_Left));
			btDefence_Left.SetActive(false);
			btDefence_Right.SetActive(false);
		}
	}
}
