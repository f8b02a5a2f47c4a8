using UnityEngine;

/// <summary>
/// Name and value labels of one row filled by UIHeroProperty.
/// </summary>
public class UIProperty : MonoBehaviour
{
	public UILabel labName;
	public UILabel labValue;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
