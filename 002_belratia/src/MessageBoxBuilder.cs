using UnityEngine;

public class MessageBoxBuilder
{
	public static int DefaultZDeep = -30;

	public static void Show(GameObject parent, string message)
	{
		Show(parent, message, null, null);
	}

	public static void Show(GameObject parent, string message, UIEventListener.VoidDelegate confirm)
	{
		Show(parent, message, confirm, null);
	}

    /// <summary>
    /// A null parent falls back to the 2D UI root. A StandardMessageBox already in the scene is
    /// cloned as the template; otherwise the prefab is loaded from Resources.
    /// </summary>
    public static void Show(GameObject parent, string message, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel)
    {
        if (parent == null)
        {
            parent = GameObject.Find("UI Root (2D)");
        }

        GameObject standardMessageBox = GameObject.Find("StandardMessageBox");
        if (standardMessageBox == null)
        {
            standardMessageBox = Resources.Load("UI/StandardMessageBox", typeof(GameObject)) as GameObject;
        }

        GameObject obj = NGUITools.AddChild(parent, standardMessageBox);

        // Only z is overwritten, so x and y keep what AddChild set.
        Vector3 vec = obj.transform.localPosition;
        vec.z = DefaultZDeep;
        obj.transform.localPosition = vec;

        UICustomMessageBoxController controller = UICustomMessageBoxController.Get(obj);
        controller.Show(message, confirm, cancel);
    }
}
