using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIText : MonoBehaviour {

    public string textID = "ui_Text_Wu";

	/// <summary>
	/// The text is set once on wake. Later changes to textID or the table do not update the label.
	/// </summary>
	void Awake ()
    {
        UILabel self = GetComponent <UILabel>();
        self.text = UITextLib.Text(textID);
    }
}
