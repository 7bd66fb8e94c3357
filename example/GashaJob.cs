using System;
using UnityEngine;

/// <summary>
/// The gacha background: the first one downloads its texture, the second takes it from the
/// downloaded-resource cache.
/// </summary>
public static class GashaJob
{
	public static void Run(string[] args)
	{
		AssetBundleServer.Put("unitgashabg/unitgashabg_101.png", "unitgashabg_101.png", new Texture2D(750, 492) { name = "unitgashabg_101" });

		foreach (string which in new[] { "first", "second" })
		{
			UnitGashaBgBase bg = new GameObject("UnitGashaBg", typeof(UnitGashaBgBase)).GetComponent<UnitGashaBgBase>();
			bg.uiTexture = new GameObject("UnitGashaBgImage", typeof(UITexture)).GetComponent<UITexture>();
			bg.Initialize(101);
			int frames = 0;
			for (; bg.uiTexture.mainTexture == null; frames++) StandIn.Frame();
			Console.WriteLine("{0} background: texture {1} ({2}x{3}, material {4}) set after {5} frames", which, bg.uiTexture.mainTexture.name,
				bg.uiTexture.width, bg.uiTexture.height, bg.uiTexture.material.mainTexture.name, frames);
		}
	}
}
