using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIPanelRoot : MonoBehaviour {
    /// <summary>
    /// Each layer moves the panel 100 along z from Third, which stays at 0. First is -200 and Fifth
    /// is +200.
    /// </summary>
    public enum Layer
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth,
    }

    /// <summary>
    /// The dynamic root that full windows hide while open. If several roots are dynamic, the last
    /// to wake is kept.
    /// </summary>
    public static GameObject go;
    public bool isDynamicRoot = false;
    public Layer panelLayer = Layer.Third;

    void Awake()
    {
        if (isDynamicRoot)
            go = gameObject;

        Vector3 offset = Vector3.zero;

        switch (panelLayer)
        {
            case Layer.First:
                offset += new Vector3(0f, 0f, -200f);
                break;
            case Layer.Second:
                offset += new Vector3(0f, 0f, -100f);
                break;
            case Layer.Fourth:
                offset += new Vector3(0f, 0f, 100f);
                break;
            case Layer.Fifth:
                offset += new Vector3(0f, 0f, 200f);
                break;
        }
        // Overwrites the whole local position, so x and y are reset to 0.
        transform.localPosition = offset;
    }
}
