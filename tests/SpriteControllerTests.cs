/*
 * Tests for SpriteController through SpriteEffectController. Settings given before InitRoot are
 * carried onto the SSController root, show and SetActive drive the root's visibility, a parent
 * link pauses playback, and play-end flags stop, hide or destroy the effect. Further tests feed
 * user-data strings from the animation into voice, hit, cut-in and blow callbacks, play labels in
 * turn, and check the static list kept for billboard parts. MakeRoot builds a root with SSPart
 * children and animeData holding the given length and user data.
 */
using System.Collections.Generic;
using GameBattle;
using SpriteStudioForUnity;
using UnityEngine;
using Xunit;

public class SpriteControllerTests
{
	public SpriteControllerTests()
	{
		UnityEngine.StandIn.Reset();
	}

	/// <summary>A sprite root as an asset bundle holds it: parts, a player and its animation data.</summary>
	static SSController MakeRoot(float length, string[] parts, params (float time, string text)[] userData)
	{
		// Parts are direct children of the root; the first test expects root.partList to hold them
		// once InitRoot has run.
		var root = new GameObject("ef_test").AddComponent<SSController>();
		var anime = new SSAnimeData { length = length };
		foreach (var u in userData) anime.userData.Add(new SSUserData { time = u.time, text = u.text });
		root.cachedSSTRPlayer.animeData = anime;
		foreach (var name in parts)
		{
			var part = new GameObject(name).AddComponent<SSPart>();
			part.transform.parent = root.transform;
		}
		return root;
	}

	/// <summary>Exposes the billboard centre list that SpriteController keeps for its subclasses.</summary>
	internal class CenterCountController : SpriteEffectController
	{
		/// <summary>
		/// gCenterList is static, so this count is shared by every controller of every test.
		/// </summary>
		public static int count { get { return gCenterList.size; } }
	}

	[Fact]
	public void EffectPlaysToItsEndCarryingItsSettingsAndIsDestroyedOnce()
	{
		var ef = SpriteResourceManager.CreateControllerObject<SpriteEffectController>();
		// These settings are made before any root exists, and InitRoot applies them to the root,
		// including layer 5 on each part.
		ef.SetRenderQueue(3010);
		ef.SetOrderLayer(GameUtility.OrderLayer.Finish);
		ef.SetLayer(5);
		ef.show = false;

		var root = MakeRoot(0.5f, new[] { "arm" });
		ef.InitRoot(root);
		Assert.Same(ef.cachedTransform, root.cachedTransform.parent);
		Assert.Equal(3010, root.renderQueue);
		Assert.Equal(GameUtility.GetOrderLayerValue(GameUtility.OrderLayer.Finish), root.sortingOrder);
		Assert.Equal(5, root.cachedGameObject.layer);
		Assert.Equal(5, root.partList[0].cachedGameObject.layer);
		Assert.False(root.show);

		ef.show = true;
		Assert.True(root.show);
		// SetActive(false) hides the root but leaves ef.show true, so SetActive(true) shows it
		// again.
		ef.SetActive(false);
		Assert.False(root.show);
		Assert.True(ef.show);
		ef.SetActive(true);
		Assert.True(root.show);

		// A paused, active parent link pauses the effect; an inactive one releases it.
		var parent = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(MakeRoot(10f, new string[0]));
		ef.parentLink = parent;
		ef.PlayEffect();
		// While the linked parent is paused and active, the effect's play time stays put; once the
		// parent is inactive, it plays on again.
		parent.Pause(true);
		StandIn.Frames(2);
		Assert.True(ef.isPause());
		float paused = ef.GetPlayTime();
		StandIn.Frames(5);
		Assert.Equal(paused, ef.GetPlayTime());
		parent.SetActive(false);
		StandIn.Frames(2);
		Assert.False(ef.isPause());
		Assert.True(paused < ef.GetPlayTime());

		// Played to its end: stopped at the end and hidden by stop-disable, but kept.
		int destroyed = 0;
		ef.SetDestroyEndCallback(() => ++destroyed);
		ef.SetStopDisable(true);
		// Forty frames reach the 0.5 s end: playback stops at ratio 1, stop-disable hides the root
		// and clears isActive, and the object stays alive.
		StandIn.Frames(40);
		Assert.False(ef.isPlay());
		Assert.Equal(1f, ef.GetPlayTimeT());
		Assert.False(root.show);
		Assert.False(ef.isActive);
		Assert.True(ef);

		// Setting play-end destroy on an effect that has already finished destroys it and its root
		// within three frames, and the destroy-end callback runs exactly once.
		ef.SetPlayEndDestroy(true);
		StandIn.Frames(3);
		Assert.False(ef);
		Assert.False(root);
		Assert.Equal(1, destroyed);
	}

	[Fact]
	public void UserDataCallsVoicesHitsCutInAndBlow()
	{
		var heard = new List<string>();
		var hitSe = new List<string>();
		var callback = new SpriteUserSettingManager.UserDataCallback();
		callback.voice = v => heard.Add(v);
		callback.hit = se => hitSe.Add(se);
		SpriteUserSettingManager.SetUserDataCallback(callback);

		var ef = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(MakeRoot(0.6f, new string[0],
			(0.05f, "voice"), (0.1f, "cutin"), (0.15f, "cutin"), (0.15f, "blow"), (0.18f, "blow"),
			(0.25f, "hit:Critical,se_hit"), (0.3f, "voice:v_02"), (0.35f, "hit:1,se_hit,end"), (0.5f, "hit")));

		// SetTarget and SetOtherTarget give three targets in that order. Each of the three hit
		// entries calls the hit callback once per target, giving nine calls that cycle unit0,
		// unit1, unit2.
		var units = new CharacterUnit[3];
		for (int i = 0; i < units.Length; ++i) units[i] = new GameObject("unit" + i).AddComponent<CharacterUnit>();
		ef.SetTarget(units[0]);
		ef.SetOtherTarget(units[1], units[2]);
		Assert.Equal(new SpriteUserSettingManager.ICallObject[] { units[0], units[1], units[2] }, ef.getTargets);

		// The voice set here is "v_ 01", but the callback hears "v_01", so the space is expected
		// to be dropped. The bare voice entry uses this voice, while "voice:v_02" names its own.
		ef.SetVoice("v_ 01");
		int cutIn = 0, blow = 0;
		ef.SetCutInCallBack(() => ++cutIn);
		ef.SetBlowCallBack(() => ++blow);
		var lastHits = new List<bool>();
		var hitTypes = new List<SpriteUserSettingManager.HitType>();
		ef.SetHitMotionCallBack((type, endLabel, last) => { lastHits.Add(last); hitTypes.Add(type); return true; });
		var hitUnits = new List<CharacterUnit>();
		ef.SetHitCallBack((unit, type, endLabel, last) => { hitUnits.Add(unit); return true; });

		ef.PlayEffect();
		StandIn.Frames(45);

		Assert.Equal(new[] { "v_01", "v_02" }, heard);
		Assert.Equal(1, cutIn);
		Assert.Equal(1, blow);
		// Both cutin entries and both blow entries together call each callback once. last is true
		// only for the final hit entry at 0.5 s, the first hit takes its type from "Critical", and
		// only the two entries naming se_hit reach the SE callback.
		Assert.Equal(new[] { false, false, true }, lastHits);
		Assert.Equal(SpriteUserSettingManager.HitType.Critical, hitTypes[0]);
		Assert.Equal(new[] { "se_hit", "se_hit" }, hitSe);
		Assert.Equal(new[] { units[0], units[1], units[2], units[0], units[1], units[2], units[0], units[1], units[2] }, hitUnits);
	}

	[Fact]
	public void LabelsPlayInTurnAndCountTheirOwnHits()
	{
		var root = MakeRoot(0.6f, new string[0], (0.05f, "hit"), (0.35f, "hit"), (0.45f, "hit"));
		root.cachedSSTRPlayer.animeData.labels.Add(new SSLabel { label = "in", time = 0f });
		root.cachedSSTRPlayer.animeData.labels.Add(new SSLabel { label = "out", time = 0.3f });
		var ef = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(root);
		// The animation's own labels are listed between the built-in _start and _end.
		Assert.Equal(new[] { "_start", "in", "out", "_end" }, ef.GetAnimationNameList());
		var lastHits = new List<bool>();
		ef.SetHitMotionCallBack((type, endLabel, last) => { lastHits.Add(last); return true; });

		int index = 1;
		// Index 1 picks out, which runs from 0.3 s to the end, and the index wraps to 0. The hits
		// at 0.35 and 0.45 s count as that label's own, with the second being last, and playback
		// stops at 0.6 s.
		ef.PlayEffectLabelNext(ref index);
		Assert.Equal(0, index);
		StandIn.Frames(30);
		Assert.Equal(new[] { false, true }, lastHits);
		Assert.False(ef.isPlay());
		Assert.Equal(0.6f, ef.GetPlayTime(), 4);

		// Index 0 picks in, which runs from 0 to 0.3 s, played in a loop and moving the index to
		// 1. Its single hit at 0.05 s is counted again on later passes, and the play time stays
		// inside the label.
		ef.PlayEffectLabelNext(ref index, true);
		Assert.Equal(1, index);
		Assert.True(ef.isPlayLoop());
		StandIn.Frames(35);
		Assert.True(ef.isPlay());
		Assert.InRange(ef.GetPlayTime(), 0f, 0.3f);
		Assert.Equal(new[] { false, true, true, false }, lastHits);
	}

	[Fact]
	public void BillboardControllersAreListedOnce()
	{
		// This is called first so that the count covers only this test's controllers.
		SpriteController.LastUpdateController();
		var board = SpriteResourceManager.CreateControllerObject<CenterCountController>(MakeRoot(1f, new[] { "arm", "BillBoard" }));
		var plain = SpriteResourceManager.CreateControllerObject<CenterCountController>(MakeRoot(1f, new[] { "arm" }));
		board.PlayEffect();
		board.PlayEffect();
		plain.PlayEffect();
		// The root with a BillBoard part is listed once despite being played twice, and the root
		// without one is not listed.
		Assert.Equal(1, CenterCountController.count);

		// The lower-case name finds the BillBoard part, and only that part has zeroPos set.
		SSPart billboard = board.GetBoneNode("billboard");
		Assert.True(billboard.zeroPos);
		Assert.False(board.GetBoneNode("arm").zeroPos);
	}
}
