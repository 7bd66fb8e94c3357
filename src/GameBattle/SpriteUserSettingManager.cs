/*
 * Interprets sprite user-data strings and dispatches them. Key takes the text before the first
 * colon, trimmed and lowercased, and the rest is split by commas into arguments. SetUserTextCall
 * routes each known key either to the shared UserDataCallback delegates or to methods on the
 * calling SpriteController. For hit and sumisplash it also calls each target. Unknown keys do
 * nothing. IsHit applies the same key rule and is used by PlayEffect to count hits.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace GameBattle
{
	/// <summary>
	/// スプライトのユーザーデータ文字列の解釈と呼び出し
	/// 書式は「名前」か「名前:値,値,...」(名前は大文字小文字を区別しない)
	///   hit:種類,SE,終了ラベル  hitstop:開始,停止,終了ラベル  stop:時間
	///   voice[:声]  se:SE  shake/shakev/shakeh:強さ,周期,時間
	///   cutin  blow  sumion:エフェクト名,時間  sumioff  sumisplash:エフェクト名,時間
	///   boss:ラベル  bossdamage  bossenable:0|1
	/// </summary>
	public static class SpriteUserSettingManager
	{
		/// <summary>ユーザーデータの呼び出し対象</summary>
		public interface ICallObject
		{
		}

		/// <summary>ヒットの種類</summary>
		public enum HitType
		{
			Normal,
			Critical,
		}

		/// <summary>ヒットの種類ごとのエフェクト名</summary>
		public static readonly string[] cHitEfNames = { "sys_0001_hit_normal", "sys_0002_hit_critical" };

		/// <summary>墨の演出データ</summary>
		public class SumiData
		{
			public string effectName;
			public float time;
		}

		/// <summary>ボスのアニメーションデータ</summary>
		public class BossData
		{
			public string label;
		}

		/// <summary>ゲーム側の処理</summary>
		public class UserDataCallback
		{
			public Action<string> hit;
			public Action<string> voice;
			public Action<string> se;
			public Action<float> stop;
			public Action<float, float, float> shake;
			public Action<float, float, float> shakeVertical;
			public Action<float, float, float> shakeHorizon;
		}

		/// <summary>
		/// Every delegate starts as null, so the matching keys are skipped until
		/// SetUserDataCallback installs game handlers.
		/// </summary>
		static UserDataCallback callback = new UserDataCallback();

		public static void SetUserDataCallback(UserDataCallback callback)
		{
			SpriteUserSettingManager.callback = callback;
		}

		/// <summary>ヒットのユーザーデータか</summary>
		public static bool IsHit(string value)
		{
			return Key(value) == "hit";
		}

		static string Key(string value)
		{
			// For example, " Hit: critical,se01" gives "hit", and "cutin" with no colon gives
			// "cutin".
			int n = value.IndexOf(':');
			return (n < 0 ? value : value.Substring(0, n)).Trim().ToLowerInvariant();
		}

		static string Arg(string[] args, int i)
		{
			// A missing or blank argument becomes null, and other arguments are trimmed. For
			// example, args ["critical", " ", "end"] give null for index 1 and "end" for index 2.
			return i < args.Length && args[i].Trim().Length != 0 ? args[i].Trim() : null;
		}

		static float Float(string[] args, int i)
		{
			string s = Arg(args, i);
			// A missing argument becomes 0. The invariant culture makes "0.5" parse the same on
			// every device locale. Text that is not a number throws FormatException.
			return s == null ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
		}

		static void Call<T>(Action<T> f, T value)
		{
			// The call is skipped when either the delegate or the value is null, so "se" with no
			// argument does nothing.
			if (f != null && value != null) f(value);
		}

		static void Shake(Action<float, float, float> f, string[] args)
		{
			// Missing strength, period or time values are passed as 0.
			if (f != null) f(Float(args, 0), Float(args, 1), Float(args, 2));
		}

		/// <summary>ユーザーデータ文字列を解釈して呼び出す</summary>
		public static void SetUserTextCall(string value, SpriteController caller)
		{
			int n = value.IndexOf(':');
			// Without a colon, args is empty. "hit:" gives one empty argument, which Arg treats as
			// missing.
			string[] args = n < 0 ? new string[0] : value.Substring(n + 1).Split(',');
			UserDataCallback cb = callback;
			switch (Key(value))
			{
			case "hit":
			{
				// Enum.Parse ignores case here, so "critical" gives Critical. An unknown name
				// throws ArgumentException. With no type given, Normal is used.
				HitType type = Arg(args, 0) == null ? HitType.Normal : (HitType)Enum.Parse(typeof(HitType), Arg(args, 0), true);
				string endLabel = Arg(args, 2);
				// Read once before any callback runs, so the caller and every target receive the
				// same value.
				bool lastHit = caller.isLastHit();
				Call(cb.hit, Arg(args, 1));
				caller.HitMotionCallBack(type, endLabel, lastHit);
				if (caller.getTargets == null) break;
				foreach (ICallObject target in caller.getTargets)
				{
					CharacterUnit unit = target as CharacterUnit;
					// Only CharacterUnit targets receive HitCallBack, and destroyed ones fail the
					// Unity null check.
					if (unit) caller.HitCallBack(unit, type, endLabel, lastHit);
				}
				break;
			}
			// The time values come first and the end label third, matching
			// "hitstop:start,stop,label".
			case "hitstop": caller.HitPlayCallBack(Arg(args, 2), Float(args, 0), Float(args, 1)); break;
			case "stop": if (cb.stop != null) cb.stop(Float(args, 0)); break;
			// Without an explicit voice argument, the caller's own voice is used.
			case "voice": Call(cb.voice, Arg(args, 0) ?? caller.getVoice); break;
			case "se": Call(cb.se, Arg(args, 0)); break;
			case "shake": Shake(cb.shake, args); break;
			case "shakev": Shake(cb.shakeVertical, args); break;
			case "shakeh": Shake(cb.shakeHorizon, args); break;
			case "cutin": caller.CutInCallBack(); break;
			case "blow": caller.BlowCallBack(); break;
			case "sumion": caller.SumiBlurOnCallback(new SumiData { effectName = Arg(args, 0), time = Float(args, 1) }); break;
			case "sumioff": caller.SumiBlurOffCallback(); break;
			case "sumisplash":
			{
				SumiData sumi = new SumiData { effectName = Arg(args, 0), time = Float(args, 1) };
				caller.SumiDamageSplashCallerCallback(sumi);
				if (caller.getTargets == null) break;
				// The flip comes from a negative x scale on the caller and is passed unchanged to
				// every target.
				bool isFlipX = caller.cachedTransform.localScale.x < 0f;
				foreach (ICallObject target in caller.getTargets)
				{
					SpriteController ctrl = target as SpriteController;
					if (ctrl) ctrl.SumiDamageSplashTargetCallback(sumi, isFlipX);
				}
				break;
			}
			case "boss": caller.BossAnimationCallback(new BossData { label = Arg(args, 0) }); break;
			case "bossdamage": caller.BossDamageCallback(); break;
			// Only exactly "1" enables. "0", "true" or a missing value disable.
			case "bossenable": caller.BossEnable(Arg(args, 0) == "1"); break;
			}
		}
	}
}
