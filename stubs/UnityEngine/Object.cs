// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component and Transform, with Unity's null rules, copying and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.m_destroyed; }

		internal Object CloneMembers() { return (Object)MemberwiseClone(); }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// Unity puts the full type name with its namespace, such as UnityEngine.GameObject, inside
		/// the parentheses. This stub writes only the short name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Copies a GameObject with its children and components, a component with its GameObject, or an asset member-wise.</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return GameObject.CloneTree(go, out _);
			if (original is Component c)
			{
				GameObject.CloneTree(c.gameObject, out Dictionary<Object, Object> map);
				return map[c];
			}
			// Unity throws an ArgumentException when the original is null. Here a null original
			// fails on this call with a NullReferenceException instead.
			Object copy = original.CloneMembers();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (Alive(obj)) StandIn.pendingDestroys.Add(obj);
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (!Alive(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.m_destroyed = true;
		}

		/// <summary>The first live component of type T on an active GameObject.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in StandIn.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) return g;
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool m_active = true;
		internal bool m_asset;
		/// <summary>
		/// Unity accepts only layers 0 to 31 and reports an error for any other value. This field
		/// stores any int.
		/// </summary>
		public int layer;
		public Transform transform { get; private set; }

		/// <summary>All the components are added before any of them wakes.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			StandIn.objects.Add(this);
			List<Component> added = new List<Component>();
			foreach (Type t in components) added.Add(Attach((Component)Activator.CreateInstance(t)));
			foreach (Component c in added) Wake(c);
		}

		Component Attach(Component c)
		{
			c.m_gameObject = this;
			components.Add(c);
			return c;
		}

		void Wake(Component c)
		{
			if (c is Behaviour b && activeInHierarchy) b.Activate(true);
		}

		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && !m_asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy) ActiveChanged(!was);
		}

		/// <summary>Sends Awake/OnEnable or OnDisable down the part of the tree whose activeInHierarchy changed.</summary>
		internal void ActiveChanged(bool active)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is Behaviour b) b.Activate(active);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.m_active) child.gameObject.ActiveChanged(active);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t) return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
			{
				if (c is T t) list.Add(t);
			}
			foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
		}

		internal void RemoveComponent(Component c)
		{
			// Unity also refuses to destroy a Transform, but it logs an error. Here the call is
			// ignored silently.
			if (c is Transform) return;
			if (c is Behaviour b)
			{
				if (activeInHierarchy) b.Activate(false);
				b.SendDestroy();
			}
			components.Remove(c);
			c.m_destroyed = true;
		}

		internal void DestroyTree()
		{
			if (activeInHierarchy) ActiveChanged(false);
			Kill();
			transform.SetParent(null, false);
		}

		/// <summary>OnDestroy runs before the children go, so it can still move a child out.</summary>
		void Kill()
		{
			foreach (Component c in components.ToArray())
			{
				if (c is Behaviour b) b.SendDestroy();
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			foreach (Component c in components) c.m_destroyed = true;
			m_destroyed = true;
			StandIn.objects.Remove(this);
		}

		/// <summary>
		/// Copies the tree, then points every field that referred into the original tree at the
		/// copy, and wakes the copies.
		/// </summary>
		internal static GameObject CloneTree(GameObject original, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Copy(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (Object copy in map.Values)
			{
				if (copy is Component c && !(c is Transform)) Remap(c, map);
			}
			if (root.activeInHierarchy) root.ActiveChanged(true);
			return root;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_active = src.m_active;
			go.layer = src.layer;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) t.SetParent(parent, false);
			map[src] = go;
			map[src.transform] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// Unity's Instantiate copies only serialized fields, so the copy's non-serialized
				// fields start from their initializers. MemberwiseClone here copies every field,
				// private and non-serialized ones included.
				Component copy = (Component)c.CloneMembers();
				if (copy is Behaviour b) b.ResetLifecycle();
				map[c] = go.Attach(copy);
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, t, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(c, RemapValue(f.GetValue(c), map));
				}
			}
		}

		/// <summary>Arrays and lists are copied, as Unity copies serialized collections.</summary>
		static object RemapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a && a.Rank == 1)
			{
				Array arr = (Array)a.Clone();
				for (int i = 0; i < arr.Length; i++) arr.SetValue(RemapValue(arr.GetValue(i), map), i);
				return arr;
			}
			if (value is IList l && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in l) list.Add(RemapValue(e, map));
				return list;
			}
			// Other reference values, such as instances of serializable classes, stay shared
			// between the original and the copy. Unity's serialized copy gives the clone its own
			// instances.
			return value;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	/// <summary>Position, rotation and scale relative to the parent; enumerates its children.</summary>
	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position, rotation and scale, as Unity does.</summary>
		public Transform parent { get { return m_parent; } set { SetParent(value); } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.children.Remove(this);
			m_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				localRotation = p == null ? rot : Quaternion.Inverse(p.rotation) * rot;
				localScale = p == null ? scale : Divide(scale, p.lossyScale);
			}
			if (!m_destroyed && was != gameObject.activeInHierarchy) gameObject.ActiveChanged(!was);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation { get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; } }

		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		/// <summary>
		/// Unity's Transform enumerator reads children by index as it goes, so reparenting during a
		/// foreach can skip children there. This stub enumerates a copy of the child list taken at
		/// the start.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
