// Stand-in for NGUI (Tasharen Entertainment's UI library): tweens that run over frames and call their on-finished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mTime;

	float Factor()
	{
		float f = duration > 0f ? mTime / duration : 1f;
		if (style == Style.Once) return Mathf.Clamp01(f);
		if (style == Style.Loop) return f % 1f;
		f %= 2f;
		return f > 1f ? 2f - f : f;
	}

	/// <summary>A Once tween that reaches its end disables itself and calls each on-finished delegate.</summary>
	void Update()
	{
		mTime += Time.deltaTime;
		OnUpdate(Factor());
		if (style == Style.Once && mTime >= duration)
		{
			enabled = false;
			foreach (EventDelegate del in onFinished.ToArray()) del.Execute();
		}
	}

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	public void ResetToBeginning()
	{
		mTime = 0f;
		OnUpdate(0f);
	}

	public void PlayForward() { enabled = true; }

	/// <summary>Applies the tweened value for a factor from 0 to 1.</summary>
	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor) { GetComponent<UIRect>().alpha = Mathf.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
