/*
 * Tween that lerps the UIWidget color from from to to by each step's factor, fetching the widget
 * every update.
 */
using UnityEngine;

/// <summary>
/// 同じGameObjectのUIWidgetの色をfromからtoへ変化させるTween
/// </summary>
public class TweenColorEx : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIWidget>().color = Color.Lerp(from, to, factor);
	}
}
