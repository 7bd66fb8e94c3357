/*
 * Tests for the EffectSpriteCreate singleton. Effects are loaded from sprites put on
 * AssetBundleServer and created as SpriteController wrappers around an SSController root. When a
 * wrapper is destroyed its root is expected back under the creator's transform, so the next create
 * reuses that root. The constructor resets StandIn and the server before taking the singleton, so
 * each test starts from empty state. Helpers put a 0.1 s sprite, run a coroutine for ten frames,
 * read a wrapper's root child, and destroy a wrapper with one frame stepped for the destruction to
 * land.
 */
using System.Collections;
using GameBattle;
using SpriteStudioForUnity;
using UnityEngine;
using Xunit;

public class EffectSpriteCreateTests
{
	readonly EffectSpriteCreate esc;

	public EffectSpriteCreateTests()
	{
		UnityEngine.StandIn.Reset();
		AssetBundleServer.Reset();
		esc = SingleObject<EffectSpriteCreate>.instance;
	}

	/// <summary>A blank sprite of 0.1 s put on the asset-bundle server.</summary>
	static void PutSprite(string path, string name)
	{
		// The root must be an SSController, and its length comes from the SSTRPlayer's animeData.
		// A length of 0.1 s is short enough that the ten frames after PlayEffect in the first test
		// reach its end.
		var prefab = StandIn.Prefab(name, typeof(SSController), typeof(SSTRPlayer));
		prefab.GetComponent<SSTRPlayer>().animeData = new SSAnimeData { length = 0.1f };
		AssetBundleServer.Put(path, name, prefab);
	}

	static string LanguagePath(string subFolder)
	{
		return SingleObject<ResourceManager>.instance.GetLanguageUXSpriteAssetPath(subFolder);
	}

	static void Run(IEnumerator routine)
	{
		GlobalCoroutine.Go(routine);
		StandIn.Frames(10);
	}

	static SSController RootOf(SpriteController ef)
	{
		// A wrapper that has its root reports isRoot and holds the root as child 0. Before loading
		// finishes this gives null, so tests with asynchronous loading wait frames before reading
		// it.
		return ef.isRoot ? ef.cachedTransform.GetChild(0).GetComponent<SSController>() : null;
	}

	static void DestroyNow(SpriteController ef)
	{
		Object.Destroy(ef.cachedGameObject);
		// Object.Destroy takes effect at the end of a frame, so one frame is stepped before
		// checking where the root went.
		StandIn.Frame();
	}

	[Fact]
	public void EffectIsCreatedPlayedRecycledIntoThePoolAndReused()
	{
		PutSprite("uxsprite/system", "sys_0001_hit");
		Run(esc.SystemLoad());
		// The lookup uses the upper-case name while the sprite was put in lower case, so IsEffect
		// is expected to ignore case.
		Assert.True(esc.IsEffect("SYS_0001_HIT"));

		var ef = esc.CreateEffect("sys_0001_hit");
		var root = RootOf(ef);
		Assert.Equal("sys_0001_hit", root.name);
		ef.SetPlayEndDestroy(true);
		ef.PlayEffect();
		StandIn.Frames(10);

		// With play-end destroy set, the wrapper is gone once it has played, but its root
		// survives, reparented under the creator as a pooled entry.
		Assert.False(ef);
		Assert.True(root);
		Assert.Same(esc.transform, root.cachedTransform.parent);

		var again = esc.CreateEffect("sys_0001_hit");
		// The pooled root is handed out again, and the new wrapper is already playing.
		Assert.Same(root, RootOf(again));
		Assert.True(again.isPlay());
	}

	[Fact]
	public void LoadedSyncEffectReturnsToTheUXPoolAndIsReusedWithoutLoading()
	{
		PutSprite(LanguagePath("System"), "ux_0001_win");
		// A sync create returns a wrapper before its root is loaded; the root arrives within the
		// following frames.
		var ef = esc.CreateSyncEffect("ux_0001_win");
		Assert.False(ef.isRoot);
		StandIn.Frames(10);
		var root = RootOf(ef);
		Assert.Equal("ux_0001_win", root.name);

		DestroyNow(ef);
		var again = esc.CreateSyncEffect("ux_0001_win");
		Assert.Same(root, RootOf(again));
		// Once the pooled root has been taken again, CreateEffect gives a wrapper without a root
		// for this name.
		Assert.False(esc.CreateEffect("ux_0001_win").isRoot);
	}

	[Fact]
	public void CachedEffectNamesKeepTheirMasterAndCloneItWithoutLoading()
	{
		PutSprite(LanguagePath("System"), "sys_0110_tuigeki");
		var first = esc.CreateSyncEffect("sys_0110_tuigeki");
		StandIn.Frames(10);
		var second = esc.CreateSyncEffect("sys_0110_tuigeki");
		// For this name the second sync create already has its root, made from the master kept
		// after the first load, so it is a different object from the first wrapper's root.
		Assert.True(second.isRoot);
		Assert.NotSame(RootOf(first), RootOf(second));

		var root = RootOf(second);
		DestroyNow(second);
		// A destroyed wrapper's root is pooled and handed out first; the next create, with the
		// pool empty, gets a fresh copy that keeps the name.
		Assert.Same(root, RootOf(esc.CreateSyncEffect("sys_0110_tuigeki")));
		var clone = esc.CreateSyncEffect("sys_0110_tuigeki");
		Assert.Equal("sys_0110_tuigeki", RootOf(clone).name);
	}

	[Fact]
	public void GimmicksAreQueuedLoadedAndMadeUnderTheirSevenDigitId()
	{
		PutSprite("uxsprite/gimmick", "0012345");
		var srm = SingleObject<SpriteResourceManager>.instance;
		// Folder 1 and effect 2345 give 1 * 10000 + 2345 = 12345, which is the seven-digit name
		// 0012345 put above and the int id used below.
		var map = new Gimmick.MapPoint { folderId = 1, effectId = 2345 };
		esc.AddLoadGimmick(map);
		// Queuing only records the gimmick; until SpriteResourceManager.LoadAll has run there is
		// nothing to create.
		Assert.Null(esc.CreateGimmickEffect(map));

		Run(srm.LoadAll());
		Assert.Equal("0012345", RootOf(esc.CreateGimmickEffect(map)).name);
		// 12346 was never queued or loaded, so it gives null.
		Assert.Null(esc.CreateGimmickEffect(12346));

		// ListClear drops the loaded list, so even the loaded id 12345 gives null afterwards.
		srm.ListClear();
		Assert.Null(esc.CreateGimmickEffect(12345));
	}

	[Fact]
	public void UnitEffectFallsBackToTheLRNameAndIsNeverPooled()
	{
		var srm = SingleObject<SpriteResourceManager>.instance;
		// Effects written straight into effectList are used without any loading.
		srm.effectList["ef_hit"] = new GameObject("ef_hit").AddComponent<SSController>();
		srm.effectList["ef_hit_lr"] = new GameObject("ef_hit_lr").AddComponent<SSController>();

		// The first name wins when present, an unknown first name falls back to the second, and
		// with no second name the result is null.
		Assert.Equal("ef_hit", RootOf(esc.CreateUnitEffect("ef_hit", "ef_hit_lr")).name);
		Assert.Equal("ef_hit_lr", RootOf(esc.CreateUnitEffect("ef_none", "ef_hit_lr")).name);
		Assert.Null(esc.CreateUnitEffect("ef_none", null));

		var lr = esc.CreateUnitEffect(null, "ef_hit_lr");
		var root = RootOf(lr);
		DestroyNow(lr);
		// A unit effect's root is destroyed along with its wrapper rather than pooled.
		Assert.False(root);
	}

	[Fact]
	public void SystemLoadRunsOnlyOnce()
	{
		PutSprite("uxsprite/system", "sys_a");
		Run(esc.SystemLoad());
		PutSprite("uxsprite/system", "sys_b");
		Run(esc.SystemLoad());

		Assert.True(esc.IsEffect("sys_a"));
		// The second SystemLoad does nothing, so sys_b, put after the first load, is never known.
		Assert.False(esc.IsEffect("sys_b"));
	}

	[Fact]
	public void RefreshDestroysThePooledEffects()
	{
		PutSprite("uxsprite/system", "sys_a");
		Run(esc.SystemLoad());
		var ef = esc.CreateEffect("sys_a");
		var root = RootOf(ef);
		DestroyNow(ef);
		Assert.True(root);

		esc.Refresh();
		StandIn.Frame();
		// Refresh destroys the pooled roots, so the next create makes a new root. The closing
		// Refresh runs again while that new effect is still out.
		Assert.False(root);
		Assert.NotSame(root, RootOf(esc.CreateEffect("sys_a")));
		esc.Refresh();
	}
}
