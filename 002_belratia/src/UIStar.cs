using UnityEngine;

/// <summary>
/// Holds the background and foreground sprites of one star and has no behaviour of its own.
/// </summary>
public class UIStar : MonoBehaviour {

	public UISprite   bg;
	public UISprite   fg;
}
