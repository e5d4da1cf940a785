using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays the game scene of examples/Play through the host's input lines.
public class GameTests
{
	GameManagerScript gm;
	GameObject Player => GameObject.Find ("Player");
	Transform Hearts => GameObject.Find ("PlayerHealth").transform;
	List<BulletBehavior> ActiveBullets => Object.FindObjectsOfType<BulletBehavior> ().Where (b => b.isActive).ToList ();

	// Starts the game from the menu and lets it settle; the spawners wait unless asked.
	GameManagerScript Game (bool spawners = false)
	{
		Scenes.Register ();
		UnityEngine.Random.InitState (7);
		Time.timeScale = 1;
		Application.quitting = false;
		Input.held.Clear ();
		SceneManager.LoadScene (0);
		PlayerLoop.Frame ();
		Host.Run ("StartGame *3");
		foreach (var spawn in Object.FindObjectsOfType<EnemySpawn> ())
			spawn.enabled = spawners;
		AudioSource.played.Clear ();
		return gm = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();
	}

	static string Mouse (Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint (world);
		return screen.x.ToString (CultureInfo.InvariantCulture) + "," + screen.y.ToString (CultureInfo.InvariantCulture) + " ";
	}

	int Played (string clip) => AudioSource.played.Count (s => s == clip);

	[Fact]
	public void StartGameLoadsTheGameAndFillsThePools ()
	{
		Game ();
		Assert.Equal (1, SceneManager.loadedScene);
		Assert.Equal (new [] { 20, 20, 3 }, new [] { gm.enemyPool.Count, gm.rangeEnemyPool.Count, gm.antPool.Count });
		Assert.True (gm.bulletPool.Count >= 20);
		Assert.Null (GameObject.Find ("BossHealth"));
		Assert.Equal ("Score: 0", gm.killLabel.text);
	}
}
