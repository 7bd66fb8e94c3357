/*
 * Bundles a widget's scale, alpha, colour and position tweens, so other code can restart them or
 * attach finish callbacks without its own null checks. Finish callbacks are attached only to
 * tweens whose style is Once. Each restart resets its tween to the beginning before playing
 * forward.
 */
using UnityEngine;

public class SwitchingUIBase : MonoBehaviour 
{
	public TweenScale     tweenScale;
	public TweenAlpha     tweenAlpha;
	public TweenColorEx   tweenColorEx;
	public TweenPosition  tweenPosition;
	public UIWidget       widget;
	
	// アルファ用のTweenのコールバックを登録する
	public void SetOnFinishedAlpha(EventDelegate alphaCallback)
	{
		if( tweenAlpha == null ) return;
		// Looping and ping-pong tweens are skipped, so the callback is not added and the caller
		// gets no sign of it.
		if( tweenAlpha.style != UITweener.Style.Once ) return;
		
		tweenAlpha.AddOnFinished(alphaCallback);
	}
	
	// スケール用のTweenのコールバックを登録する
	public void SetOnFinishedScale(EventDelegate scaleCallback)
	{
		if( tweenScale == null ) return;
		if( tweenScale.style != UITweener.Style.Once ) return;
		
		tweenScale.AddOnFinished(scaleCallback);
	}
	
	// ポジション用のTweenのコールバックを登録する
	public bool SetOnFinishedPosition(EventDelegate callback)
	{
		// Unlike the alpha and scale setters, this reports whether the tween accepted the call.
		// False means the tween is missing or its style is not Once.
		if( tweenPosition == null ) return false;
		if( tweenPosition.style != UITweener.Style.Once ) return false;
        
        if (callback != null)
        {
		    tweenPosition.AddOnFinished(callback);
        }
        else
        {
            // A null callback clears every finish handler on the tween, including ones added
            // elsewhere.
            tweenPosition.onFinished.Clear();
        }
		
		return true;
	}
	
	public void RestartTweenAlpha()
	{
		if( tweenAlpha == null ) return;
		
		// Resetting first makes the tween replay from its start, whether it had finished or
		// stopped midway.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}
	public void RestartTweenScale()
	{
		if( tweenScale == null ) return;
		
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
	public void RestartTweenColor()
	{
		if( tweenColorEx == null ) return;
		
		tweenColorEx.ResetToBeginning();
		tweenColorEx.PlayForward();
	}
    public void RestartTweenPosition()
    {
		if( tweenPosition == null ) return;
		
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
    }
}
