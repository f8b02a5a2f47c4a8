// Plain stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale) and TypewriterEffect: they run on game time (Time.deltaTime) in Update, set the value, then finish.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public int tweenGroup = 0;
	// Only the code sets it: no placeholder child is made for it.
	[HideInInspector] public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	float mDirection = 1f;

	// An enabled tween plays; a Once tween disables itself at the end and sends callWhenFinished to eventReceiver.
	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += mDirection * step;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f)
				mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f || mFactor < 0f)
			{
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
				mDirection = -mDirection;
			}
		}
		else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = mDirection > 0f ? 1f : 0f;
			Sample(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Sample(mFactor, false);
	}

	// Plays forward (from -> to) or backward from where it stands.
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Rewinds to the start of the current direction and shows that value.
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(factor), isFinished);
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - (float)System.Math.Cos(f * System.Math.PI * 0.5);
			case Method.EaseOut: return (float)System.Math.Sin(f * System.Math.PI * 0.5);
			case Method.EaseInOut: return (float)(0.5 - 0.5 * System.Math.Cos(f * System.Math.PI));
			case Method.BounceIn: return 1f - Bounce(1f - f);
			case Method.BounceOut: return Bounce(f);
			default: return f;
		}
	}

	// Bounces up to 1, each bounce lower than the last.
	static float Bounce(float f)
	{
		if (f < 1f / 2.75f)
			return 7.5625f * f * f;
		if (f < 2f / 2.75f)
			return 7.5625f * (f -= 1.5f / 2.75f) * f + 0.75f;
		if (f < 2.5f / 2.75f)
			return 7.5625f * (f -= 2.25f / 2.75f) * f + 0.9375f;
		return 7.5625f * (f -= 2.625f / 2.75f) * f + 0.984375f;
	}

	// Sets the tweened value at factor (0 = from, 1 = to).
	protected virtual void OnUpdate(float factor, bool isFinished) { }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	float mTime;

	// Takes the label's text on its first frame, then shows it charsPerSecond characters at a time.
	void Update()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			mText = mLabel.text;
		}
		mTime += Time.deltaTime;
		int count = (int)(mTime * charsPerSecond);
		if (count >= mText.Length)
			EndEffect();
		else
			mLabel.text = mText.Substring(0, count);
	}

	// Shows the whole text at once and removes the effect.
	public void EndEffect()
	{
		if (mLabel != null)
			mLabel.text = mText;
		enabled = false;
		Destroy(this);
	}
}
