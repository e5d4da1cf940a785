// A stand-in for the Unity engine: the components, input, audio, UI and scene list that the game's scripts call,
// and the player loop with 2D box physics. No renderer and no sound device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Mouse0 }

	// Fed by the host: the keys held in this frame and the mouse, in screen pixels.
	public static class Input
	{
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;
		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => held.Contains (key) && !heldBefore.Contains (key);
	}

	// Orthographic, on a fixed screen.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;

		public static Camera main => GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> ();

		float width => orthographicSize * 2 * pixelWidth / pixelHeight;
		float height => orthographicSize * 2;

		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / width + 0.5f, (p.y - c.y) / height + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (v.x - 0.5f) * width, c.y + (v.y - 0.5f) * height, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 v = WorldToViewportPoint (p);
			return new Vector3 (v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 s) => ViewportToWorldPoint (new Vector3 (s.x / pixelWidth, s.y / pixelHeight, s.z));
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public struct LayerMask { }

	public struct Bounds
	{
		public Vector3 min;
	}

	// No art: a blank sprite of a given size.
	public class SpriteRenderer : Behaviour
	{
		public int sortingOrder;
		public Vector2 size = new Vector2 (1, 1);
		public Bounds bounds => new Bounds { min = transform.position - (Vector3)(size * 0.5f) };
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();
		public void SetInteger (string name, int value) => integers [name] = value;
		public int GetInteger (string name) => integers.GetValueOrDefault (name);
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip (string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// No sound device: the names of the clips played are recorded for the host.
	public class AudioSource : Behaviour
	{
		public static readonly List<string> played = new List<string> ();
		float playingUntil;

		public bool isPlaying => Time.time < playingUntil;

		public void PlayOneShot (AudioClip clip, float volumeScale = 1)
		{
			played.Add (clip.name);
			playingUntil = Math.Max (playingUntil, Time.time + clip.length);
		}
	}

	public static class Debug
	{
		public static void LogError (object message) => Console.Error.WriteLine (message);
	}

	public static class Application
	{
		public static bool quitting;
		public static void Quit () => quitting = true;
	}

	public static class Physics2D
	{
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		static (int, int) Pair (int layer1, int layer2) => (Math.Min (layer1, layer2), Math.Max (layer1, layer2));
		static bool Ignored (int layer1, int layer2) => ignored.Contains (Pair (layer1, layer2));

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
				ignored.Add (Pair (layer1, layer2));
			else
				ignored.Remove (Pair (layer1, layer2));
		}

		static bool Overlap (BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 p = a.transform.position, q = b.transform.position;
			return Math.Abs (p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs (p.y - q.y) * 2 < a.size.y + b.size.y;
		}

		// To every behaviour of both objects, with the other collider, or the other object in a Collision2D.
		static void Send (Collider2D a, Collider2D b, string message)
		{
			foreach (var (to, other) in new [] { (a, b), (b, a) })
				foreach (var m in to.gameObject.components.OfType<MonoBehaviour> ().ToArray ())
					m.Send (message, message.StartsWith ("OnTrigger") ? other : new Collision2D { gameObject = other.gameObject });
		}

		// Moves the bodies, then sends the messages of the boxes that meet or part.
		internal static void Step ()
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D> ()) {
				body.velocity = body.velocity * (1 / (1 + Time.deltaTime * body.drag));
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
			}
			var boxes = Object.FindObjectsOfType<BoxCollider2D> ().Where (c => c.enabled).ToArray ();
			var now = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider2D a = boxes [i], b = boxes [j];
					if (a.gameObject != b.gameObject && !Ignored (a.gameObject.layer, b.gameObject.layer) && Overlap (a, b))
						now.Add ((a, b));
				}
			var before = touching;
			touching = now;
			foreach (var (a, b) in now.Where (p => !before.Contains (p)).ToArray ())
				Send (a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
			foreach (var (a, b) in before.Where (p => !now.Contains (p) && !p.Item1.isTrigger && !p.Item2.isTrigger && p.Item1 != null && p.Item2 != null))
				Send (a, b, "OnCollisionExit2D");
		}

		internal static void Clear () => touching.Clear ();
	}

	public static class PlayerLoop
	{
		static bool Each (Func<MonoBehaviour, bool> call)
		{
			bool any = false;
			foreach (var go in GameObject.scene.ToArray ())
				foreach (var b in go.components.OfType<MonoBehaviour> ().ToArray ())
					if (go.activeInHierarchy && call (b))
						any = true;
			return any;
		}

		static bool Each (string message, Func<MonoBehaviour, bool> due) =>
			Each (b => { if (!due (b)) return false; b.Send (message); return true; });

		// One frame: a scene load that the host asked for, Awake and Start (also of what those make), physics,
		// Update, LateUpdate, then pending Destroys and a pending scene load.
		public static void Frame ()
		{
			SceneManagement.SceneManager.LoadPending ();
			Time.frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			while (Each ("Awake", b => !b.awake && (b.awake = true)) | Each ("Start", b => b.enabled && !b.started && (b.started = true)))
				;
			Physics2D.Step ();
			Each ("Update", b => b.enabled && b.started);
			Each ("LateUpdate", b => b.enabled && b.started);
			Object.DestroyPending ();
			SceneManagement.SceneManager.LoadPending ();
			Input.heldBefore = new HashSet<KeyCode> (Input.held);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// The host registers the scenes' builders, as Unity's build settings list the scenes.
	public static class SceneManager
	{
		public static readonly List<Action> scenes = new List<Action> ();
		public static int loadedScene = -1;
		static int pending = -1;

		public static void LoadScene (int sceneBuildIndex) => pending = sceneBuildIndex;

		internal static void LoadPending ()
		{
			if (pending < 0)
				return;
			foreach (var go in GameObject.scene.ToArray ())
				Object.Remove (go);
			Physics2D.Clear ();
			loadedScene = pending;
			pending = -1;
			scenes [loadedScene] ();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
