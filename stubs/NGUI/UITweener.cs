// Stand-in for NGUI: the base of the tweens; moves its target from `from` to `to` over `duration` seconds, frame by frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	// Told with SendMessage(callWhenFinished) when a tween of style Once ends.
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;

	void Update()
	{
		mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
		if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (mFactor >= 1f - 1e-4f || mFactor <= 1e-4f))
		{
			mFactor = Mathf.Round(Mathf.Clamp01(mFactor));
			Sample(mFactor);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
			return;
		}
		Sample(mFactor);
	}

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction: `from` forward, `to` in reverse.
	public void ResetToBeginning()
	{
		mFactor = mDirection > 0f ? 0f : 1f;
		Sample(mFactor);
	}

	// Puts the target at the given fraction of the way from `from` (0) to `to` (1).
	protected abstract void Sample(float factor);

	// Exact at both ends.
	protected static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }
}
