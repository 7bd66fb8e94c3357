// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour messages, coroutines and the frame loop (StandIn, stand-in only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool m_enabled = true;
		bool m_awoken;
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }

		internal void ResetLifecycle() { m_awoken = false; m_started = false; }

		/// <summary>Called when the GameObject becomes active or inactive in the hierarchy.</summary>
		internal void Activate(bool active)
		{
			if (active)
			{
				if (!m_awoken)
				{
					m_awoken = true;
					Send("Awake");
				}
				if (isActiveAndEnabled) Send("OnEnable");
				return;
			}
			if (m_awoken && m_enabled) Send("OnDisable");
			StandIn.StopCoroutines(this);
		}

		internal void SendDestroy()
		{
			StandIn.StopCoroutines(this);
			if (m_awoken) Send("OnDestroy");
		}

		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Calls the message method of that name declared by the script, whatever its access (the most derived one).</summary>
		internal object Send(string message)
		{
			Type type = GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t.Namespace != "UnityEngine"; t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[(type, message)] = method;
			}
			return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield at once; null when the GameObject is inactive, as in Unity.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) return null;
			Coroutine c = new Coroutine(this, routine);
			StandIn.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	/// <summary>
	/// A running routine. yield null (or any other value) waits one frame; a yielded IEnumerator
	/// runs nested and is waited for; a routine that yielded a Coroutine goes on as soon as it ends.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		Coroutine waitFor;
		internal int waitFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Step()
		{
			while (!done && stack.Count > 0)
			{
				if (waitFor != null && !waitFor.done) return;
				waitFor = null;
				IEnumerator e = stack.Peek();
				if (!e.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested) stack.Push(nested);
				else if (y is Coroutine c) waitFor = c;
				else
				{
					waitFrame = StandIn.frame;
					return;
				}
			}
			done = true;
			foreach (Coroutine c in StandIn.coroutines.ToArray())
			{
				if (c.waitFor == this && !c.done) c.Step();
			}
		}
	}

	/// <summary>Stand-in only: drives the frame loop for the example and the tests.</summary>
	public static class StandIn
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static int frame;

		/// <summary>
		/// One frame: Start for new behaviours, Update, coroutines, LateUpdate, then the pending
		/// destroys; then Time advances (scaled by Time.timeScale). Behaviours made during the frame wait for the next one.
		/// </summary>
		public static void Frame()
		{
			frame++;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour b) live.Add(b);
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b || b.m_started || !b.isActiveAndEnabled) continue;
				b.m_started = true;
				if (b.Send("Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			Send(live, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.waitFrame < frame) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			Send(live, "LateUpdate");
			for (int i = 0; i < pendingDestroys.Count; i++) Object.DestroyImmediate(pendingDestroys[i]);
			pendingDestroys.Clear();
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.unscaledDeltaTime;
		}

		static void Send(List<MonoBehaviour> live, string message)
		{
			foreach (MonoBehaviour b in live)
			{
				if (b && b.m_started && b.isActiveAndEnabled) b.Send(message);
			}
		}

		/// <summary>
		/// A prefab built in code: like an asset it is never active in the hierarchy, so its scripts
		/// get no messages and it is not found; Instantiate makes live copies of it.
		/// </summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.m_asset = true;
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Destroys every object without messages, clears the Resources registry, and resets Time and Random.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.components) c.m_destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			Resources.registry.Clear();
			frame = 0;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			Random.InitState(0);
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner)) c.done = true;
			}
		}
	}
}
