// Stand-in for the game's asset-bundle server and the engine's asset-bundle cache on the device (with the device file that keeps the game's cache list).
using System;
using System.Collections;
using System.Collections.Generic;

public static class AssetBundleServer
{
	public enum Result { Success, NotFound, NetworkError }

	/// <summary>While set, every download fails as with no network.</summary>
	public static bool networkError;
	/// <summary>The cache list that the game saved on the device.</summary>
	public static List<string> savedCacheList = new List<string>();

	static readonly Dictionary<string, Dictionary<string, UnityEngine.Object>> bundles = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
	static readonly Dictionary<string, Dictionary<string, UnityEngine.Object>> cached = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();

	/// <summary>Puts a named object into the bundle at path on the server.</summary>
	public static void Put(string path, string name, UnityEngine.Object asset)
	{
		if (!bundles.ContainsKey(path)) bundles[path] = new Dictionary<string, UnityEngine.Object>();
		bundles[path][name] = asset;
	}

	/// <summary>Puts the server's bundle at path into the device cache, as a download of an earlier run did.</summary>
	public static void SetCached(string path)
	{
		cached[path] = bundles[path];
	}

	public static bool IsCached(string path)
	{
		return cached.ContainsKey(path);
	}

	public static List<string> GetCachedPaths()
	{
		return new List<string>(cached.Keys);
	}

	/// <summary>Downloads the bundle into the device cache over three frames.</summary>
	public static IEnumerator Download(string path, Action<Result> callback)
	{
		for (int i = 0; i < 3; i++) yield return null;
		if (networkError) { callback(Result.NetworkError); yield break; }
		if (!bundles.ContainsKey(path)) { callback(Result.NotFound); yield break; }
		cached[path] = bundles[path];
		callback(Result.Success);
	}

	/// <summary>Opens a cached bundle: its objects by name.</summary>
	public static Dictionary<string, UnityEngine.Object> Open(string path)
	{
		return cached[path];
	}

	public static void Reset()
	{
		bundles.Clear();
		cached.Clear();
		savedCacheList = new List<string>();
		networkError = false;
	}
}
