// Plain stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UIAtlas, UIPanel, UIAnchor): nothing is drawn, each widget holds its state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	// Sizes the widget to its art; there is no art here.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	string mText = "";

	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;

	public string spriteName;

	// The atlas a prefab would have wired: one is made on first use.
	public UIAtlas atlas
	{
		get
		{
			if (mAtlas == null)
				mAtlas = gameObject.AddComponent<UIAtlas>();
			return mAtlas;
		}
		set { mAtlas = value; }
	}
}

public class UISlicedSprite : UISprite { }

public class UIAtlas : MonoBehaviour
{
	Material mMaterial;

	public Material spriteMaterial
	{
		get
		{
			if (mMaterial == null)
				mMaterial = new Material();
			return mMaterial;
		}
		set { mMaterial = value; }
	}
}

public class UIPanel : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}
