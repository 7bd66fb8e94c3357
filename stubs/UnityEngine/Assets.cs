// Stand-in for the Unity engine (UnityEngine): assets, Resources over a registry filled in code, Time, Screen and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public int renderQueue = 3000;
		public Texture mainTexture;

	}

	public class Font : Object
	{
	}

	/// <summary>Load reads the objects that the example or a test registered (Register is stand-in only).</summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> registry = new Dictionary<string, Object>();

		public static void Register(string path, Object obj) { registry[path] = obj; }

		public static Object Load(string path)
		{
			registry.TryGetValue(path, out Object obj);
			return obj;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	/// <summary>Advanced by StandIn.Frame.</summary>
	public static class Time
	{
		/// <summary>The speed of time: deltaTime and time are scaled by it, the unscaled values are not.</summary>
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	/// <summary>Only the namespace is imported by the files.</summary>
	internal static class NamespaceAnchor
	{
	}
}
