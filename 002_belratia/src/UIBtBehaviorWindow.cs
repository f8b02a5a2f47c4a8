using elnovik.excel;
using UnityEngine;

public class UIBtBehaviorWindow : MonoBehaviour
{
	public UILabel labCount;

	public GameObject goPanel;

	public void RefreshCount()
	{
		// Behaviors left: the table count minus today's done count. At zero or below the panel is
		// hidden and the label is left unchanged.
		int num = _ExcelSet.Instance.dailyBehavior.Items.Count - AccountSet.Instance.current.dailyBehaviorCount;
		if (num > 0)
		{
			this.labCount.text = num.ToString();
		}
		else
		{
			NGUITools.SetActive(this.goPanel.gameObject, false);
		}
	}
}
