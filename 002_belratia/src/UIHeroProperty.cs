using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;

/// <summary>
/// Fills a grid with one name/value row per hero property.
/// </summary>
public class UIHeroProperty : MonoBehaviour
{
	public UIGrid gridProperty;
	public GameObject prefabProp;
	private GridItemBuffer<UIProperty> itemProperty = new GridItemBuffer<UIProperty>();

	/// <summary>
	/// A null hero leaves the grid unchanged. Values are truncated for display, so 12.9 shows as
	/// 12.
	/// </summary>
	public void Refresh (Hero hero)
	{
		if (hero == null)
			return;

		Dictionary<string, float> dict = ClientHero.ListProperty (hero);

		itemProperty.BeginFill (gridProperty, prefabProp);

		foreach (KeyValuePair<string,float> item in dict) {
			UIProperty prop = itemProperty.Pick ();
			prop.labName.text = string.Format ("{0}", UITextLib.Text (item.Key));
			prop.labValue.text = string.Format ("{0}", (int)item.Value);
		}
		
		itemProperty.EndFill ();
	}

	void Start ()
	{
	
		}

	// Update is called once per frame
	void Update ()
	{
	
		}

	void OnDestroy()
	{
		this.gameObject.SetActive (false);
	}
}
