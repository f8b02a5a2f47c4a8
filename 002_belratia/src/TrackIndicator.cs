using UnityEngine;

public class TrackIndicator : MonoBehaviour {
	/// <summary>
	/// The values are bit flags, so directions from several Show calls can combine.
	/// </summary>
	public enum Flag{
		none	=0,
		up		=1,
		down	=2,
		left	=4,
		right	=8,
	}
	public bool visible { get; private set; }
	private int flags;
	private UISprite sprite;

	public void Show(Flag flag, Color color){
		if(!visible)
			NGUITools.SetActive(gameObject, true);
		visible = true;
		// Flags accumulate across calls until Hide clears them.
		flags |= (int)flag;
		UpdateSprite(color);
	}
	
	public void Hide(){
		NGUITools.SetActive(gameObject, false);
		visible = false;
		flags = 0;
	}
	
	public void UpdateSprite(Color color){
		if(sprite==null) sprite = gameObject.GetComponent<UISprite>();
		sprite.color = color;
		
		// Only a single direction gets a rotated arrow. Zero or a mix such as up|left (5) shows
		// the point sprite unrotated.
		switch(flags){
		case (int)Flag.up:
			sprite.spriteName = "missionArrow";
			// The arrow art points right at zero rotation, so 90 turns it up.
			sprite.gameObject.transform.rotation = Quaternion.Euler(0,0,90);
			break;
			
		case (int)Flag.down:
			sprite.spriteName = "missionArrow";
			sprite.gameObject.transform.rotation = Quaternion.Euler(0,0,270);
			break;
			
		case (int)Flag.left:
			sprite.spriteName = "missionArrow";
			sprite.gameObject.transform.rotation = Quaternion.Euler(0,0,180);
			break;
			
		case (int)Flag.right:
			sprite.spriteName = "missionArrow";
			sprite.gameObject.transform.rotation = Quaternion.identity;
			break;
			
		default:
			sprite.spriteName = "missionPoint";
			sprite.gameObject.transform.rotation = Quaternion.identity;
			break;
		}
	}
}
