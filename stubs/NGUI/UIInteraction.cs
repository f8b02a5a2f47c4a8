// Plain stand-in for NGUI's input widgets (UIButton, UIButtonMessage, UICheckbox, UISlider, UIInput, UICamera, UIEventListener): they hold their state and answer NGUI's click the way NGUI does.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; }
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	// Null means this object. Only the code sets it ([HideInInspector]: no placeholder child is made for it, nor for the references below).
	[HideInInspector] public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	protected virtual void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}

	// Sends functionName, with this object as the argument, to the target (this object when none is set).
	protected virtual void Send()
	{
		if (string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	bool mChecked;

	[HideInInspector] public Transform radioButtonRoot;
	[HideInInspector] public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	// A click toggles; a checked radio option stays checked.
	void OnClick()
	{
		if (enabled && !(mChecked && radioButtonRoot != null))
			Set(!mChecked);
	}

	// On a change: the other checkboxes under the same radio root are unchecked first, then the delegate and the message report the new state.
	void Set(bool state)
	{
		if (mChecked == state)
			return;
		if (state && radioButtonRoot != null)
		{
			UICheckbox[] group = radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>(true);
			for (int i = 0; i < group.Length; ++i)
				if (group[i] != this && group[i].radioButtonRoot == radioButtonRoot)
					group[i].Set(false);
		}
		mChecked = state;
		if (onStateChange != null)
			onStateChange(state);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UIInput : MonoBehaviour
{
	string mText = "";

	// The label that shows the text, as NGUI's input has; set where a prefab wired it ([HideInInspector]: no placeholder is made for it).
	[HideInInspector] public UILabel label;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null)
				label.text = mText;
		}
	}
}

public class UICamera : MonoBehaviour
{
	// The object the finger went down on; nothing is pressed here unless the host says so.
	public static GameObject pressedObject;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
}
