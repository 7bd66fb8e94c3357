/*
 * Tests for StoryManager. The constructor puts a bundle for story 3, whose StoryDataList has 30
 * total frames and two StoryDataSprite children, one with an empty sprite name. It also puts a
 * story atlas bundle, then makes the SceneManager and the storyPlayerEvent parent on
 * CommonManager. StartAndWait starts story 3 with a callback that counts finishes and steps frames
 * until the story plays, up to 300. Tests check the atlas the sprites share, teardown one frame
 * after the end, the wait when a battle scene exists, and which entry AddStory keeps.
 */
using UnityEngine;
using Xunit;

public class StoryManagerTests
{
	StoryManager sm;
	Transform storyPlayerEvent;
	int finished;

	public StoryManagerTests()
	{
		StandIn.Reset();
		AssetBundleServer.Reset();
		GameObject story = StandIn.Prefab("mission_story_3", typeof(StoryDataList));
		story.GetComponent<StoryDataList>().totalFrame = 30;
		foreach (string spriteName in new[] { "face", "" })
		{
			GameObject sprite = StandIn.Prefab("sprite", typeof(StoryDataSprite));
			sprite.GetComponent<StoryDataSprite>().spriteName = spriteName;
			sprite.transform.SetParent(story.transform, false);
		}
		AssetBundleServer.Put(StoryList.GetBundlePath(3), StoryList.GetBundleName(3), story);
		GameObject atlas = StandIn.Prefab("storyatlas", typeof(UIAtlas));
		// The teardown test checks that this atlas and its material are gone once the story has
		// ended.
		atlas.GetComponent<UIAtlas>().spriteMaterial = new Material { mainTexture = new Texture2D(8, 8) };
		AssetBundleServer.Put("commontextures/download/storyatlas.prefab", "storyatlas.prefab", atlas);

		new GameObject("SceneManager", typeof(SceneManager));
		storyPlayerEvent = SingleObject<CommonManager>.instance.storyPlayerEvent = new GameObject("StoryPlayerEvent").transform;
		sm = SingleObject<StoryManager>.instance;
	}

	/// <summary>再生が始まるまでのフレーム数</summary>
	int StartAndWait()
	{
		sm.StartStory(3, () => finished++);
		int frames = 0;
		// The frames counted here measure the delay before playback, and 300 bounds the wait.
		for (; !sm.IsPlayingStory() && frames < 300; frames++) StandIn.Frame();
		return frames;
	}

	[Fact]
	public void TheStoryPlaysWithItsAtlasEndsAndIsTornDownTheNextFrame()
	{
		Assert.False(sm.IsPlayingStory());
		StartAndWait();

		StoryDataList playing = storyPlayerEvent.GetComponentsInChildren<StoryDataList>()[0];
		StoryDataSprite[] sprites = playing.GetComponentsInChildren<StoryDataSprite>(true);
		UIAtlas atlas = sprites[0].atlas;
		Assert.Equal("storyatlas(Clone)", atlas.name);
		// Both sprites, including the one with an empty name, use the same cloned atlas.
		Assert.Same(atlas, sprites[1].atlas);

		for (int i = 0; i < 300 && finished == 0; i++) StandIn.Frame();
		Assert.Equal(1, finished);
		// The finish callback runs while the story objects and atlas still exist; one more frame
		// removes them, material included.
		Assert.True(playing && atlas);

		StandIn.Frame();
		Assert.False(playing || atlas || atlas.spriteMaterial);
		Assert.False(sm.IsPlayingStory());

		// a later story started without a callback does not run the earlier one again
		sm.StartStory(3);
		// Three hundred frames let this story without a callback run out, while finished stays 1.
		for (int i = 0; i < 300; i++) StandIn.Frame();
		Assert.Equal(1, finished);
	}

	[Fact]
	public void WithNoBattleSceneTheStoryStartsWithNoWipeTime()
	{
		// Without a BattlePageManager the story starts within ten frames.
		Assert.True(StartAndWait() < 10);
		// The finish loop and the extra frame let the first story end and tear down before the
		// second start.
		for (int i = 0; i < 300 && finished == 0; i++) StandIn.Frame();
		StandIn.Frame();

		new GameObject("SceneBattle", typeof(GameBattle.BattlePageManager));
		// Once a BattlePageManager exists, the start waits at least 60 frames.
		Assert.True(StartAndWait() >= 60);
	}

	[Fact]
	public void AddStoryKeepsACopyOfTheFirstEntryWithTheId()
	{
		GameObject list = StandIn.Prefab("Storys", typeof(StoryList));
		foreach (int id in new[] { 1, 2, 2 })
		{
			GameObject entry = StandIn.Prefab("story" + list.transform.childCount, typeof(StoryDataList));
			entry.GetComponent<StoryDataList>().id = id;
			entry.transform.SetParent(list.transform, false);
			list.GetComponent<StoryList>().storyDataList.Add(entry.GetComponent<StoryDataList>());
		}
		Resources.Register("Prefabs/Story/Storys", list);

		// Entries with ids 1, 2 and 2 are registered, and AddStory(2) keeps a single copy, made
		// from the first id-2 entry, which was named story1.
		sm.AddStory(2);

		StoryDataList kept = Assert.Single(sm.storyDataList);
		Assert.True(kept);
		Assert.Equal(2, kept.id);
		// The name is only required to start with story1, the second child.
		Assert.StartsWith("story1", kept.name);
	}
}
