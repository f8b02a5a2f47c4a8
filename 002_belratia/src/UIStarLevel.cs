using UnityEngine;

public class UIStarLevel : MonoBehaviour {
	public UISprite[] starsList;
	public int AllStarCount;
	public int LightStarCount;
	
	/// <summary>
	/// Shows AllStarCount stars with the first LightStarCount lit. Counts above starsList.Length
	/// throw.
	/// </summary>
	public void Refresh() {
		foreach(UISprite sprite in starsList) {
			sprite.spriteName = "IcoStarBi";
			NGUITools.SetActive(sprite.gameObject,false);
		}
		for(int i=0;i<AllStarCount;i++) {
			NGUITools.SetActive(starsList[i].gameObject, true);
		}
		for(int i=0;i<LightStarCount;i++) {
			starsList[i].spriteName = "IcoStarFi";
		}
	}
}
