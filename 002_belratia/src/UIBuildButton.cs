using elnovik;
using UnityEngine;

public class UIBuildButton : MonoBehaviour
{
	public string buildingIndex;

	public UILabel labBdName;

	public UISprite icoBd;

	public UIBuildWindow winBuild;

	private void Awake()
	{
		// Clears any value set in the Inspector. The index must be set after Awake and before
		// enable, or the button shows as locked.
		this.buildingIndex = null;
	}

	private void OnEnable()
	{
		if (this.buildingIndex == null)
		{
			this.labBdName.text = string.Empty;
			this.icoBd.spriteName = "icoLock";
			return;
		}
		this.labBdName.text = ClientBuilding.GetNameByID(this.buildingIndex);
		// Every unlocked building shows the same icon.
		this.icoBd.spriteName = "Hero_ZhuRong";
	}
}
