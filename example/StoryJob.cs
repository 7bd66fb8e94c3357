/*
 * Plays story 1 without a battle scene. It registers a StoryList prefab holding a 120-frame
 * StoryDataList in Resources, puts the same story and a story atlas on AssetBundleServer, and sets
 * CommonManager's storyPlayerEvent as the story parent. AddStory(1) then loads the list entry, and
 * StartStory plays the story. Frames run until it starts, until its finish callback runs, and for
 * one frame after.
 */
using System;
using UnityEngine;

/// <summary>
/// The story player: adds story 1 from the story list, then plays it from its bundle (blank
/// placeholders) with no battle scene, until it ends and is torn down.
/// </summary>
public static class StoryJob
{
	public static void Run(string[] args)
	{
		GameObject list = StandIn.Prefab("Storys", typeof(StoryList));
		GameObject story = StandIn.Prefab("mission_story_1", typeof(StoryDataList));
		story.GetComponent<StoryDataList>().id = 1;
		story.GetComponent<StoryDataList>().totalFrame = 120;
		GameObject face = StandIn.Prefab("face", typeof(StoryDataSprite));
		face.GetComponent<StoryDataSprite>().spriteName = "face_01";
		face.transform.SetParent(story.transform, false);
		list.GetComponent<StoryList>().storyDataList.Add(story.GetComponent<StoryDataList>());
		// The list is registered under the asset path plus list prefix that StoryList gives, so
		// AddStory can read it.
		Resources.Register(StoryList.GetAssetPath() + StoryList.GetPrefixList(), list);
		AssetBundleServer.Put(StoryList.GetBundlePath(1), StoryList.GetBundleName(1), story);
		GameObject atlas = StandIn.Prefab("storyatlas", typeof(UIAtlas));
		atlas.GetComponent<UIAtlas>().spriteMaterial = new Material { mainTexture = new Texture2D(1024, 1024) };
		AssetBundleServer.Put("commontextures/download/storyatlas.prefab", "storyatlas.prefab", atlas);

		SingleObject<CommonManager>.instance.storyPlayerEvent = new GameObject("StoryPlayerEvent").transform;
		StoryManager sm = SingleObject<StoryManager>.instance;
		sm.AddStory(1);
		Console.WriteLine("AddStory(1): {0} story, id {1}", sm.storyDataList.Count, sm.storyDataList[0].id);

		bool finished = false;
		sm.StartStory(1, () => finished = true);
		while (!sm.IsPlayingStory()) StandIn.Frame();
		// The playing copy is found under storyPlayerEvent, so its sprite's atlas shows which
		// atlas was set on it.
		StoryDataList playing = SingleObject<CommonManager>.instance.storyPlayerEvent.GetComponentsInChildren<StoryDataList>()[0];
		Console.WriteLine("{0:0.00} s: story playing under {1}, sprite {2} from atlas {3}", Time.time, playing.transform.parent.name,
			playing.GetComponentsInChildren<StoryDataSprite>()[0].spriteName, playing.GetComponentsInChildren<StoryDataSprite>()[0].atlas.name);
		while (!finished) StandIn.Frame();
		// (bool) uses Unity's object test, which is false once the object is destroyed.
		Console.WriteLine("{0:0.00} s: story ended, finish callback (story object alive: {1})", Time.time, (bool)playing);
		// One more frame runs after the callback, and then whether the story object is still alive
		// and still playing is printed.
		StandIn.Frame();
		Console.WriteLine("{0:0.00} s: torn down (story object alive: {1}, playing: {2})", Time.time, (bool)playing, sm.IsPlayingStory());
	}
}
