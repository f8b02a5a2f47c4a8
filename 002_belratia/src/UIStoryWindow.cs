using System.Collections;
using elnovik;
using elnovik.excel;
using UnityEngine;


/// <summary>
/// Story page for one chapter. A click closes it only after a 4-second delay.
/// </summary>
public class UIStoryWindow : UIWindow
{
    public UILabel lbStory;
    public UISprite texStory;

    public void ShowStory(int chapter)
    {
        SetTexture(chapter);
        lbStory.text = UITextLib.Text("Story_" + chapter);
        Open();
    }

    protected override void OnOpen()
    {
        StartCoroutine(WaitTime());
    }

    void SetTexture(int chapter)
    {
		Texture texture1 = Resources.Load("Textures/Story/" + chapter.ToString()) as Texture;
		// Sets the main texture of the atlas material, so every sprite on that atlas draws from
		// the loaded texture.
		texStory.atlas.spriteMaterial.SetTexture("_MainTex", texture1); 
		texture1 = null;
    }

    protected override void OnClosed()
    {
        // Starts the main tutorial chat when the story closes while the main tutorial key is still
        // 0.
        if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main) == 0)
        {
            TutorialLib.instance.StartMissionChat("enterMain");
        }
    }

	IEnumerator WaitTime()
	{
		// Reset on each open so that clicks in the first 4 seconds are ignored.
		_showOver = false;
		yield return new WaitForSeconds(4.0f);
		
		_showOver = true;
	}
	
	bool _showOver = false;
	
    void OnClick()
    {
        if (state == State.Opened && _showOver)
        {
            Close();
        }
    }
}
