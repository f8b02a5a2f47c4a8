using UnityEngine;


/// <summary>
/// Static lookup of text by key. Awake loads the copy in Resources, and when BundleManager finishes
/// initialising, AsyncInit replaces it with the bundle copy.
/// </summary>
public class UITextLib : MonoBehaviour
{
    public enum MarkType
    {
        Red,
        Green,
        Blue,
        White,
    }

    /// <summary>
    /// Filled by an instance's Awake, which must run before Text is called.
    /// </summary>
    static TextData _textLib = null;
	
    static void AsyncInit()
    {
        _textLib = new TextData(Singleton<BundleManager>.Instance.Load("Excel/TextLib"));
    }

	void Awake ()
    {
        _textLib = new TextData(Resources.Load("Excel/TextLib") as TextAsset);
        Singleton<BundleManager>.Instance.initComplete += AsyncInit;
	}

    public static string Text(string index)
    {
        // A null key returns null instead of looking it up.
        if(index == null) return null;
        return _textLib.GetData(index, "string");
    }

    public static void MarkText(UILabel lab, MarkType type)
    {
        switch (type)
        {
            case MarkType.Red:
                // Keeps the label's current alpha so marking does not undo a fade.
                lab.color = new Color(1f, 0f, 0f, lab.color.a);
                break;
            case MarkType.Green:
                lab.color = new Color(0f, 1f, 0f, lab.color.a);
                break;
            case MarkType.Blue:
                lab.color = new Color(0f, 0f, 1f, lab.color.a);
                break;
            case MarkType.White:
                lab.color = new Color(1f, 1f, 1f, lab.color.a);
                break;
        }
    }

    /// <summary>
    /// The returned colours are opaque, and any other value falls back to white.
    /// </summary>
    public static Color GetColorByMarkType(MarkType type)
    {
        switch (type)
        {
            case MarkType.Red:
                return new Color(1f, 0f, 0f);
            case MarkType.Green:
                return new Color(0f, 1f, 0f);
            case MarkType.Blue:
                return new Color(0f, 0f, 1f);
            case MarkType.White:
                return new Color(1f, 1f, 1f);
        }

        return Color.white;
    }

    /// <summary>
    /// Cost text is white when affordable and red when not.
    /// </summary>
    public static void MarkCostText(UILabel lab, bool isEnough)
    {
        if (isEnough)
            MarkText(lab, MarkType.White);
        else
            MarkText(lab, MarkType.Red);
    }
}
