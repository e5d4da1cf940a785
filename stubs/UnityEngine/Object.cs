// A stand-in for the Unity engine: objects, components and transforms, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		public string name;
		internal bool destroyed;
		static readonly List<GameObject> doomed = new List<GameObject> ();

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool deadA = ReferenceEquals (a, null) || a.destroyed, deadB = ReferenceEquals (b, null) || b.destroyed;
			return deadA || deadB ? deadA && deadB : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) => !(a == b);

		public static void Destroy (Object obj)
		{
			// Only a GameObject is queued. Destroying a component does nothing in this stub,
			// unlike Unity, which removes the component.
			if (obj is GameObject go)
				doomed.Add (go);
		}

		internal static void DestroyPending ()
		{
			foreach (var go in doomed)
				Remove (go);
			doomed.Clear ();
		}

		internal static void Remove (GameObject go)
		{
			go.transform.parent?.children.Remove (go.transform);
			foreach (var g in go.Tree ()) {
				GameObject.scene.Remove (g);
				g.destroyed = true;
				g.components.ForEach (c => c.destroyed = true);
			}
		}

		public static T[] FindObjectsOfType<T> () where T : Component =>
			GameObject.scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();

		// Clones a prefab with its children and components; references into the prefab point at the clone's own parts.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			// The cast means only a GameObject can be cloned here. Unity also accepts a component
			// and clones its whole object.
			var clone = Copy ((GameObject)original, map);
			foreach (var c in map.Values.OfType<Component> ())
				for (var t = c.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out var mine))
							f.SetValue (c, mine);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Copy (GameObject original, Dictionary<Object, Object> map)
		{
			var go = new GameObject (original.name) { tag = original.tag, layer = original.layer };
			go.SetActive (original.activeSelf);
			map [original] = go;
			map [original.transform] = go.transform;
			foreach (var c in original.components.Skip (1)) {
				var mine = (Component)c.MemberwiseClone ();
				mine.gameObject = go;
				go.components.Add (mine);
				map [c] = mine;
			}
			foreach (var child in original.transform.children) {
				var t = Copy (child.gameObject, map).transform;
				t.parent = go.transform;
				t.localPosition = child.localPosition;
				t.localRotation = child.localRotation;
			}
			return go;
		}
	}
#pragma warning restore 660, 661

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public int layer;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			scene.Add (this);
		}

		public Transform transform => (Transform)components [0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// An exact match on the name only. Unity's GameObject.Find also accepts a path with '/'
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) => scene.Find (g => g.name == name && g.activeInHierarchy);
		public static GameObject FindWithTag (string tag) => scene.Find (g => g.tag == tag && g.activeInHierarchy);

		// Takes the object and its children out of the scene: a prefab, as the host holds it.
		public GameObject AsPrefab ()
		{
			foreach (var g in Tree ())
				scene.Remove (g);
			return this;
		}

		internal IEnumerable<GameObject> Tree () =>
			new [] { this }.Concat (transform.children.ToArray ().SelectMany (c => c.gameObject.Tree ()));
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		public T GetComponentInParent<T> () where T : Component
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.GetComponent<T> () is T found)
					return found;
			return null;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value;
		}

		public Vector3 right => rotation * new Vector3 (1, 0, 0);
		public Vector3 forward => rotation * new Vector3 (0, 0, 1);

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				parentTransform?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];
		public Transform FindChild (string name) => children.Find (c => c.gameObject.name == name);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();

		// Calls the message of that name, private ones too, as Unity finds them; exceptions are not swallowed.
		internal void Send (string message, object argument = null)
		{
			var key = (GetType (), message);
			if (!messages.TryGetValue (key, out var method))
				messages [key] = method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new [] { argument }, null);
		}
	}
}
