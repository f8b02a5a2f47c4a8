using UnityEngine;

/// <summary>
/// Shows one relation's icon and name.
/// </summary>
public class uiRelationBuffShow : MonoBehaviour 
{

	public UILabel label;
	public UISprite icon;

	void Start () {
	}

	void Update () {
	}

    public void SetData(int index, belratia.client.RelationShow relationShow)
    {
        this.icon.gameObject.name = "icon";
        this.icon.spriteName = relationShow.IconName;

        this.label.text = relationShow.RelationName;
    }

}
