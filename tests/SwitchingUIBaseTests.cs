/*
 * Tests for SwitchingUIBase, whose restart methods replay its alpha, scale, colour and position
 * tweens and whose setters attach finish callbacks. The constructor puts every tween on one
 * object, gives each a 0.5 s duration with the component disabled, and sets the tween ends the
 * tests check. Count returns a delegate that increments finished. Tests cover running to the end,
 * looping styles and null tweens.
 */
using UnityEngine;
using Xunit;

public class SwitchingUIBaseTests
{
	SwitchingUIBase ui;
	int finished;

	public SwitchingUIBaseTests()
	{
		UnityEngine.StandIn.Reset();
		var go = new GameObject( "switch", typeof( UIWidget ), typeof( TweenAlpha ), typeof( TweenScale ), typeof( TweenColorEx ), typeof( TweenPosition ), typeof( SwitchingUIBase ) );
		ui = go.GetComponent<SwitchingUIBase>();
		ui.widget = go.GetComponent<UIWidget>();
		ui.tweenAlpha = go.GetComponent<TweenAlpha>();
		ui.tweenScale = go.GetComponent<TweenScale>();
		ui.tweenColorEx = go.GetComponent<TweenColorEx>();
		ui.tweenPosition = go.GetComponent<TweenPosition>();
		ui.tweenAlpha.from = 0f;
		ui.tweenScale.from = Vector3.zero;
		ui.tweenColorEx.to = Color.clear;
		ui.tweenPosition.to = new Vector3( 0f, 100f, 0f );
		foreach ( var tween in new UITweener[] { ui.tweenAlpha, ui.tweenScale, ui.tweenColorEx, ui.tweenPosition } ) {
			tween.duration = 0.5f;
			tween.enabled = false;
		}
	}

	EventDelegate Count()
	{
		return new EventDelegate( () => finished++ );
	}

	[Fact]
	public void RestartedTweensRunToTheirEndAndCallBack()
	{
		ui.SetOnFinishedAlpha( Count() );
		ui.SetOnFinishedScale( Count() );
		Assert.True( ui.SetOnFinishedPosition( Count() ) );

		ui.RestartTweenAlpha();
		// Restarting alpha sets the widget to the from value 0 at once, before any frame.
		Assert.Equal( 0f, ui.widget.alpha );
		ui.RestartTweenScale();
		ui.RestartTweenColor();
		ui.RestartTweenPosition();
		// After 29 frames none of the 0.5 s tweens has finished, and two more frames finish them.
		// Only three callbacks were set, so the colour tween adds none.
		UnityEngine.StandIn.Frames( 29 );
		Assert.Equal( 0, finished );
		UnityEngine.StandIn.Frames( 2 );

		Assert.Equal( 3, finished );
		// The tweens end at red 0 from Color.clear, at scale Vector3.one since no to value was
		// set, and at position (0, 100, 0).
		Assert.Equal( 0f, ui.widget.color.r );
		Assert.Equal( Vector3.one, ui.transform.localScale );
		Assert.Equal( new Vector3( 0f, 100f, 0f ), ui.transform.localPosition );
		ui.RestartTweenScale();
		// A restart puts the scale back to its from value at once.
		Assert.Equal( Vector3.zero, ui.transform.localScale );
	}

	[Fact]
	public void LoopingTweensTakeNoCallbackAndNullClearsThePositionOnes()
	{
		ui.tweenAlpha.style = UITweener.Style.Loop;
		ui.tweenPosition.style = UITweener.Style.PingPong;
		ui.SetOnFinishedAlpha( Count() );
		// A looping or ping-pong tween takes no callback: the position setter returns false and
		// both lists stay empty.
		Assert.False( ui.SetOnFinishedPosition( Count() ) );
		Assert.Empty( ui.tweenAlpha.onFinished );
		Assert.Empty( ui.tweenPosition.onFinished );

		ui.tweenPosition.style = UITweener.Style.Once;
		ui.SetOnFinishedPosition( Count() );
		// Null clears the position callbacks and counts as success.
		Assert.True( ui.SetOnFinishedPosition( null ) );
		Assert.Empty( ui.tweenPosition.onFinished );
	}

	[Fact]
	public void MissingTweensAreSkipped()
	{
		var position = ui.tweenPosition;
		var alpha = ui.tweenAlpha;
		ui.tweenPosition = null;
		ui.tweenAlpha = null;

		// With the tween fields null, every call is skipped without error, and the detached tweens
		// get no callback and stay disabled.
		Assert.False( ui.SetOnFinishedPosition( Count() ) );
		ui.SetOnFinishedAlpha( Count() );
		ui.RestartTweenPosition();
		ui.RestartTweenAlpha();
		Assert.Empty( position.onFinished );
		Assert.Empty( alpha.onFinished );
		Assert.False( position.enabled || alpha.enabled );
	}
}
