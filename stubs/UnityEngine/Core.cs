// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aLive = !ReferenceEquals (a, null) && !a.destroyed;
			bool bLive = !ReferenceEquals (b, null) && !b.destroyed;
			return aLive && bLive ? ReferenceEquals (a, b) : aLive == bLive;
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return base.Equals (other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.Schedule (null, () => Engine.DestroyNow (obj), t, Engine.destroys);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			Transform t = target is GameObject ? ((GameObject)target).transform : ((Component)target).transform;
			while (!ReferenceEquals (t.parent, null))
				t = t.parent;
			t.gameObject.kept = true;
		}

		public static Object Instantiate (Object original)
		{
			return Engine.Clone (original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone (original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component> ();
		[NonSerialized] internal bool active = true, isAsset, kept;

		public GameObject (string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			Attach (new RectTransform ());
			Engine.roots.Add (transform);
			foreach (Type type in components)
				AddComponent (type);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				Transform parent = transform.parent;
				return active && !isAsset && !destroyed && (ReferenceEquals (parent, null) || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive (bool value)
		{
			if (active != value) {
				active = value;
				Engine.Refresh (this);
			}
		}

		internal Component Attach (Component component)
		{
			component.owner = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			Component component = Attach ((Component)Activator.CreateInstance (type, true));
			Engine.Refresh (this);
			return component;
		}

		// A base type matches, as in Unity.
		public Component GetComponent (Type type)
		{
			return components.Find (c => type.IsInstanceOfType (c));
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)GetComponent (typeof(T));
		}

		public static GameObject Find (string name)
		{
			return Engine.Find (Engine.roots, t => t.name == name && t.gameObject.activeInHierarchy)?.gameObject;
		}

		public void SendMessage (string methodName, object value)
		{
			foreach (Component component in components.ToArray ())
				if (component is MonoBehaviour && Engine.Method (component.GetType (), methodName) != null)
					Engine.Call (component, methodName, value);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T> () where T : Component
		{
			return owner.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component
	{
		[NonSerialized] internal bool awoken, enabledNow, started;

		public void Invoke (string methodName, float time)
		{
			Engine.Schedule (this, () => Engine.Call (this, methodName), time, Engine.invokes);
		}
	}

	// World position is the parents' world position plus the local one; parents' scale and
	// rotation are not applied.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }

		public Vector3 position {
			get { return ReferenceEquals (parentTransform, null) ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = ReferenceEquals (parentTransform, null) ? value : value - parentTransform.position; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform FindChild (string name)
		{
			return children.Find (child => child.name == name);
		}

		public void SetParent (Transform parent)
		{
			Vector3 world = position;
			Siblings ().Remove (this);
			parentTransform = parent;
			Siblings ().Add (this);
			position = world;
			Engine.Refresh (gameObject);
		}

		public void SetAsLastSibling ()
		{
			Siblings ().Remove (this);
			Siblings ().Add (this);
		}

		internal List<Transform> Siblings ()
		{
			if (!ReferenceEquals (parentTransform, null))
				return parentTransform.children;
			return gameObject.isAsset ? new List<Transform> () : Engine.roots;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}
	}
}
