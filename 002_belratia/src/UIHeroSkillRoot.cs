using UnityEngine;
using belratia.client;
using elnovik.excel;

public class UIHeroSkillRoot : MonoBehaviour
{
	public UILabel labDescription;

	/// <summary>
	/// skill must not be null. Only its template description is shown.
	/// </summary>
	public void Refresh (ClientSkill skill)
	{
		labDescription.text = UITextLib.Text (skill.Template.descrition);
	}
}
