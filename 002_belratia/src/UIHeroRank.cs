using UnityEngine;

/// <summary>
/// Holds data only: a rank and a show flag. Nothing here reads or changes them.
/// </summary>
public class UIHeroRank : MonoBehaviour
{
	public bool isShow;
	public int rank;
}
