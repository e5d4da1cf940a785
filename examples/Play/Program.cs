// The host's part: loads the menu, then runs each line of standard input as frames and prints a status line after it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Scenes.Register ();
SceneManager.LoadScene (0);
// LoadScene only records index 0, and this first frame builds that scene at its start and runs
// Awake and Start on what it builds, so the menu exists before any input is read.
PlayerLoop.Frame ();
string line;
// The loop ends at the end of input, or once a frame has set Application.quitting, which can
// happen partway through a line's frames.
while (!Application.quitting && (line = Console.ReadLine ()) != null) {
	Host.Run (line);
	Console.WriteLine (Host.Status ());
}
if (Application.quitting)
	Console.WriteLine ("quit");

public static class Host
{
	// A KeyCode name is held, "x,y" puts the mouse there, "*N" runs N frames, any other word presses the button of that name.
	public static void Run (string line)
	{
		int frames = 1;
		// Keys are held only for the frames of the line that names them, and heldBefore carries
		// over from the last frame, so "W" on two lines in a row gives GetKeyDown only on the
		// first.
		Input.held.Clear ();
		foreach (var word in line.Split (' ', StringSplitOptions.RemoveEmptyEntries)) {
			var xy = word.Split (',');
			// Words act in order and the last "*N" wins; "*0" or "*-2" runs no frame, and "W,A" is
			// rejected as a key because Enum.TryParse reads it as flags whose name differs.
			if (word [0] == '*' && int.TryParse (word.Substring (1), out int n))
				frames = n;
			else if (xy.Length == 2 && float.TryParse (xy [0], CultureInfo.InvariantCulture, out float x) && float.TryParse (xy [1], CultureInfo.InvariantCulture, out float y))
				Input.mousePosition = new Vector3 (x, y, 0);
			else if (char.IsLetter (word [0]) && Enum.TryParse (word, out KeyCode key) && key.ToString () == word)
				Input.held.Add (key);
			else if (!Press (word))
				Console.WriteLine ("no button calls " + word);
		}
		for (int i = 0; i < frames && !Application.quitting; i++)
			PlayerLoop.Frame ();
	}

	public static bool Press (string method)
	{
		// Finds the first behaviour whose type has a public method of that name and calls it with
		// no arguments, but only for names listed in Scenes.buttons.
		var target = Scenes.buttons.Contains (method) ? Object.FindObjectsOfType<MonoBehaviour> ().FirstOrDefault (b => b.GetType ().GetMethod (method) != null) : null;
		target?.GetType ().GetMethod (method).Invoke (target, null);
		return target != null;
	}

	public static string Status ()
	{
		// The invariant culture keeps a dot as the decimal mark in every locale.
		string status = "frame " + Time.frameCount + " time " + Time.time.ToString ("0.00", CultureInfo.InvariantCulture) + " scene " + SceneManager.loadedScene;
		var player = GameObject.Find ("Player");
		if (player != null)
			status += " | player " + Pair (player.transform.position) + " health " + player.GetComponent<PlayerStats> ().health
				+ " hearts " + GameObject.Find ("PlayerHealth").transform.childCount;
		var camera = Camera.main;
		if (camera != null)
			status += " | camera " + Pair (camera.transform.position);
		var score = GameObject.Find ("Score");
		if (score != null)
			status += " | " + score.GetComponent<Text> ().text
				+ " | enemies " + Object.FindObjectsOfType<enemy_script> ().Count (e => e.isActive)
				+ " bullets " + Object.FindObjectsOfType<BulletBehavior> ().Count (b => b.isActive)
				+ " grass " + Object.FindObjectsOfType<GrassBehavior> ().Length
				+ " | boss " + (GameObject.Find ("BossHealth") is GameObject bar ? bar.GetComponent<Slider> ().value.ToString ("0.00", CultureInfo.InvariantCulture) : "-");
		if (GameObject.Find ("Pause Panel") != null)
			status += " | paused";
		if (GameObject.Find ("Game Over Panel") != null)
			status += " | game over";
		// GroupBy keeps the order of first play, so [shot, hit, shot] reads "shot x2 hit x1";
		// clearing afterwards limits each status to sounds since the previous one.
		var sounds = AudioSource.played.GroupBy (s => s).Select (g => g.Key + " x" + g.Count ());
		status += " | sounds: " + (AudioSource.played.Count > 0 ? string.Join (" ", sounds) : "-");
		AudioSource.played.Clear ();
		return status;
	}

	static string Pair (Vector3 v) => v.x.ToString ("0.00", CultureInfo.InvariantCulture) + "," + v.y.ToString ("0.00", CultureInfo.InvariantCulture);
}
