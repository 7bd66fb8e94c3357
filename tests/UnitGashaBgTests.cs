/*
 * Checks that UnitGashaBgBase shows background texture 5 at half its 1500x984 size, which is
 * 750x492. It takes the texture from the ResourceManager cache when present and otherwise
 * downloads it from the asset bundle server over several frames. AssertShown checks the texture,
 * the material's texture and the size together.
 */
using UnityEngine;
using Xunit;

public class UnitGashaBgTests
{
	UnitGashaBgBase bg;
	Texture2D texture = new Texture2D(1500, 984);

	public UnitGashaBgTests()
	{
		// Both the scene and the server are reset because xUnit builds a fresh instance for every
		// test.
		StandIn.Reset();
		AssetBundleServer.Reset();
		bg = new GameObject("UnitGashaBg", typeof(UnitGashaBgBase)).GetComponent<UnitGashaBgBase>();
		bg.uiTexture = new GameObject("UnitGashaBgImage", typeof(UITexture)).GetComponent<UITexture>();
	}

	void AssertShown()
	{
		Assert.Same(texture, bg.uiTexture.mainTexture);
		Assert.Same(texture, bg.uiTexture.material.mainTexture);
		Assert.Equal((750, 492), (bg.uiTexture.width, bg.uiTexture.height));
	}

	[Fact]
	public void DownloadsTheTextureOnceTheServerHoldsItAndOnlyThenKeepsItInTheCache()
	{
		bg.Initialize(5);
		StandIn.Frames(10);
		Assert.Null(bg.uiTexture.mainTexture);

		AssetBundleServer.Put("unitgashabg/unitgashabg_5.png", "unitgashabg_5.png", texture);
		// A fresh copy is initialized after the texture reaches the server, and it stays unset
		// until frames pass.
		bg = Object.Instantiate(bg);
		bg.Initialize(5);
		Assert.Null(bg.uiTexture.mainTexture);
		StandIn.Frames(10);

		AssertShown();
		Assert.Same(texture, SingleObject<ResourceManager>.instance.GetDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, 5));
	}

	[Fact]
	public void TakesTheTextureFromTheCacheWithNoDownload()
	{
		SingleObject<ResourceManager>.instance.SetDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, 5, texture);

		bg.Initialize(5);
		AssertShown();
		StandIn.Frames(10);

		AssertShown();
		// The server holds no cached paths, which shows that no download took place.
		Assert.Empty(AssetBundleServer.GetCachedPaths());
	}
}
