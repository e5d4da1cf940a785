/*
 * xUnit tests that play the game scene and check its outcomes. Each test first calls Game, which
 * resets the static engine state, loads the menu, runs one frame and presses StartGame. It then
 * keeps the live GameManagerScript in gm. Host.Run receives strings built from key names, a mouse
 * point made by Mouse, a button method name and a "*n" frame count. Assertions read pools,
 * positions, velocities, UI values and how many times each clip name appears in
 * AudioSource.played.
 */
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
	/// <summary>
	/// Set by Game. After Restart reloads the scene, the old manager is destroyed and compares
	/// equal to null.
	/// </summary>
	GameManagerScript gm;
	/// <summary>
	/// Looked up by name each time, so it is null once the player is destroyed.
	/// </summary>
	GameObject Player => GameObject.Find ("Player");
	Transform Hearts => GameObject.Find ("PlayerHealth").transform;
	/// <summary>
	/// Pooled bullets count only while isActive. The rest wait at the manager's position.
	/// </summary>
	List<BulletBehavior> ActiveBullets => Object.FindObjectsOfType<BulletBehavior> ().Where (b => b.isActive).ToList ();

	// Starts the game from the menu; the spawners wait unless asked.
	GameManagerScript Game (bool spawners = false)
	{
		Scenes.Register ();
		// A fixed seed makes spawn positions and health-pack drops repeat from run to run.
		UnityEngine.Random.InitState (7);
		// Time, input and the quit flag are static and outlive a test, so they are reset before
		// the first frame.
		Time.timeScale = 1;
		Application.quitting = false;
		Input.held.Clear ();
		SceneManager.LoadScene (0);
		// One frame loads scene 0, so the menu's StartGame method exists when the next line
		// presses it.
		PlayerLoop.Frame ();
		Host.Run ("StartGame");
		// Spawners are disabled unless asked for. Update runs only on enabled behaviours, so no
		// enemy appears unless a test creates one.
		foreach (var spawn in Object.FindObjectsOfType<EnemySpawn> ())
			spawn.enabled = spawners;
		// Cleared so that Played counts only the clips of the test body.
		AudioSource.played.Clear ();
		return gm = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();
	}

	/// <summary>
	/// The result is in screen pixels. With the camera at the origin, world (3, 0) gives x = 3 /
	/// 13.33 + 0.5 = 0.725 of 800, which is 580, and y = 300, so the string is "580,300 ".
	/// InvariantCulture keeps '.' as the decimal point, and the trailing space separates the next
	/// token.
	/// </summary>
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
		// Expected pool sizes: 20 melee, 20 ranged, 3 ants, 10 grass and 20 bullets.
		Assert.Equal (new [] { 20, 20, 3, 10, 20 }, new [] { gm.enemyPool.Count, gm.rangeEnemyPool.Count, gm.antPool.Count, gm.grassPool.Count, gm.bulletPool.Count });
		Assert.Empty (ActiveBullets);
		// The boss bar is hidden until a boss appears, and Find skips inactive objects.
		Assert.Null (GameObject.Find ("BossHealth"));
		Assert.Equal ("Score: 0", gm.killLabel.text);
	}

	[Fact]
	public void KeysAndDiagonalsWalkThePlayerWithTheWalkSound ()
	{
		Game ();
		var body = Player.GetComponent<Rigidbody2D> ();
		var controls = Player.GetComponent<PlayerControls> ();
		float diagonal = controls.speed * controls.diagSpeedFactor;
		foreach (var (keys, x, y) in new [] { ("W", 0, 1), ("S", 0, -1), ("A", -1, 0), ("D", 1, 0), ("W D", 1, 1), ("S D", 1, -1), ("S A", -1, -1), ("W A", -1, 1) }) {
			// Starting from rest means the position change comes only from this key set. Each key
			// set is held for two frames.
			body.velocity = new Vector2 ();
			Vector3 start = Player.transform.position;
			Host.Run (keys + " *2");
			// A diagonal expects 5 × 0.7071 on each axis, not 5.
			float speed = x != 0 && y != 0 ? diagonal : controls.speed;
			Assert.Equal (new [] { x * speed, y * speed }, new [] { body.velocity.x, body.velocity.y });
			Assert.Equal (new [] { x, y }, new [] { System.Math.Sign (Player.transform.position.x - start.x), System.Math.Sign (Player.transform.position.y - start.y) });
		}
		// The 0.4 s walk clip lasts 24 frames at 1/60 s each. All 16 frames of walking fall inside
		// it, so one play is expected.
		Assert.Equal (1, Played ("walk"));
	}

	[Fact]
	public void GunAndSpriteTurnToTheMouse ()
	{
		Game ();
		Transform gun = Player.transform.FindChild ("Gun");
		foreach (var (x, y, direction) in new [] { (3, 0, 1), (0, 3, 3), (-3, -0.1f, 2), (0, -3, 0) }) {
			Host.Run (Mouse (Player.transform.position + new Vector3 (x, y, 0)));
			Assert.Equal (direction, Player.GetComponent<Animator> ().GetInteger ("direction"));
			// gun.right must be the unit vector toward the mouse. Each point is 3 away from the
			// player, hence x/3 and y/3.
			Assert.Equal (x / 3f, gun.right.x, 2);
			Assert.Equal (y / 3f, gun.right.y, 2);
		}
	}

	[Fact]
	public void Mouse0ShootsPooledBulletsTowardTheMouseAtTheFireRate ()
	{
		Game ();
		// Mouse0 is held for 60 frames, which is one second at a fireRate of 5. That gives 5 or 6
		// shots, all moving up at bulletSpeed 10.
		Host.Run (Mouse (Player.transform.position + new Vector3 (0, 4, 0)) + "Mouse0 *60");
		Assert.InRange (Played ("shoot"), 5, 6);
		Assert.NotEmpty (ActiveBullets);
		Assert.All (ActiveBullets, b => Assert.True (b.isPlayer && System.Math.Abs (b.GetComponent<Rigidbody2D> ().velocity.y - 10) < 0.01f));
	}

	[Fact]
	public void WithoutAFireRateEachClickShootsOnceAndThePoolGrowsOrRunsDry ()
	{
		Game ();
		// With fireRate 0, a shot happens only on the press. Thirty frames of holding give one
		// bullet. The empty line releases the button, so the next Mouse0 counts as a new press and
		// fires a second bullet. No shoot clip plays in this mode.
		Player.transform.FindChild ("Gun").GetComponent<Weapon> ().fireRate = 0;
		int pool = gm.bulletPool.Count;
		Host.Run (Mouse (new Vector3 (6, -2, 0)) + "Mouse0 *30");
		Host.Run ("");
		Host.Run ("Mouse0");
		Assert.Equal (2, ActiveBullets.Count);
		Assert.Equal (0, Played ("shoot"));
		// Taking as many bullets as the pool held while growth is on must enlarge the pool. With
		// growth off, once every bullet is out, getBullet gives null.
		for (int i = 0; i < pool; i++)
			gm.getBullet (new Vector2 (), false);
		Assert.True (gm.bulletPool.Count > pool);
		gm.bulletPoolWillGrow = false;
		for (int i = 0; i < gm.bulletPool.Count; i++)
			gm.getBullet (new Vector2 (), false);
		Assert.Null (gm.getBullet (new Vector2 (), true));
	}

	[Fact]
	public void BulletsGoBackToThePoolOffScreenOrOnATree ()
	{
		Game ();
		Vector3 tree = GameObject.FindWithTag ("Tree").transform.position;
		// The bullet moves 10/60 ≈ 0.167 per frame. The boxes meet when the centres are under (0.2
		// + 1) / 2 = 0.6 apart, so after 0.9 units, in the sixth frame.
		var atTree = gm.getBullet (new Vector2 (tree.x - 1.5f, tree.y), true);
		// The camera stays at x = 0 with a half-width of 6.67. After 10 frames this bullet is at
		// -5.67, still on screen; after 20 frames it is at -7.33, off screen.
		var away = gm.getBullet (new Vector2 (-4, 0), true);
		atTree.GetComponent<Rigidbody2D> ().velocity = new Vector2 (10, 0);
		away.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-10, 0);
		Host.Run ("*10");
		Assert.False (atTree.GetComponent<BulletBehavior> ().isActive);
		Assert.Equal (gm.transform.position, atTree.transform.position);
		Assert.Equal (0, atTree.GetComponent<Rigidbody2D> ().velocity.x);
		Assert.True (away.GetComponent<BulletBehavior> ().isActive);
		Host.Run ("*10");
		Assert.False (away.GetComponent<BulletBehavior> ().isActive);
	}

	[Fact]
	public void TheCameraFollowsThePlayerWithinItsBoundsAndStaysOnceItIsGone ()
	{
		Game ();
		Transform camera = Camera.main.transform;
		var follow = camera.GetComponent<CameraFollow> ();
		Player.transform.position = new Vector3 (0.5f, 1, 0);
		Host.Run ("");
		// Within the bounds, the camera takes the player's x and y and keeps z at -10.
		Assert.Equal (new Vector3 (0.5f, 1, -10), camera.position);
		Player.transform.position = new Vector3 (20, -20, 0);
		Host.Run ("");
		Assert.Equal (new Vector3 (follow.xMax, follow.yMin, -10), camera.position);
		Object.Destroy (Player);
		// Once the player is destroyed, the camera keeps its last clamped spot.
		Host.Run ("*2");
		Assert.Equal (new Vector3 (follow.xMax, follow.yMin, -10), camera.position);
	}

	[Fact]
	public void ASpriteLowerOnScreenDrawsInFront ()
	{
		Game ();
		// Placed at y = -4, below the player's -2, so it must get the higher sortingOrder.
		var enemy = gm.getEnemy (new Vector2 (3, -4), false, false);
		Host.Run ("");
		Assert.True (enemy.GetComponent<SpriteRenderer> ().sortingOrder > Player.GetComponent<SpriteRenderer> ().sortingOrder);
	}

	[Fact]
	public void SpawnersBringMeleeRangedAndAntsJustOffScreen ()
	{
		Game (spawners: true);
		var seen = new HashSet<GameObject> ();
		// 400 frames are about 6.7 s of game time, long enough for all three spawners. Every newly
		// active enemy must appear on or beyond the viewport's 0 to 1 edges.
		for (int i = 0; i < 400; i++) {
			Host.Run ("");
			foreach (var enemy in Object.FindObjectsOfType<enemy_script> ().Where (e => e.isActive && seen.Add (e.gameObject))) {
				Vector3 v = Camera.main.WorldToViewportPoint (enemy.transform.position);
				Assert.True (v.x <= 0 || v.x >= 1 || v.y <= 0 || v.y >= 1);
			}
		}
		Assert.Contains (seen, gm.enemyPool.Contains);
		Assert.Contains (seen, gm.rangeEnemyPool.Contains);
		Assert.Contains (seen, gm.antPool.Contains);
	}

	[Fact]
	public void FullPoolsGiveNoEnemyAndEnemyBulletsSpareEnemies ()
	{
		Game ();
		for (int i = 0; i < 20; i++)
			Assert.Contains (gm.getEnemy (new Vector2 (5, 3), false, false), gm.enemyPool);
		// With all 20 melee enemies out, the next request gives null. Ants fill up at 3 in the
		// same way.
		Assert.Null (gm.getEnemy (new Vector2 (5, 3), false, false));
		for (int i = 0; i < 3; i++)
			Assert.Contains (gm.getEnemy (new Vector2 (-5, 3), false, true), gm.antPool);
		Assert.Null (gm.getEnemy (new Vector2 (-5, 3), false, true));
		Host.Run ("");
		for (int i = 0; i < 3; i++)
			gm.getBullet (gm.enemyPool [0].transform.position, false);
		Host.Run ("");
		Assert.All (gm.enemyPool, e => Assert.True (e.GetComponent<enemy_script> ().isActive));
		Assert.Equal (0, gm.monsterKills + Played ("hit"));
	}

	[Fact]
	public void EnemiesChaseAndFaceThePlayerAndStopWhileTouchingIt ()
	{
		Game ();
		var right = gm.getEnemy (new Vector2 (4, -2), false, false);
		var left = gm.getEnemy (new Vector2 (-6, -2), false, false);
		Host.Run ("*30");
		// After 30 frames, the enemy right of the player moves left at maxSpeed. The assertions
		// then expect right.x of 1 and -1 for the right and left enemies.
		Assert.Equal (-right.GetComponent<enemy_script> ().maxSpeed, right.GetComponent<Rigidbody2D> ().velocity.x, 3);
		Assert.True (right.transform.position.x < 4 && left.transform.position.x > -6);
		Assert.Equal (new [] { 1f, -1f }, new [] { right.transform.right.x, left.transform.right.x }.Select (x => (float)System.Math.Round (x, 3)));
		// Centres 0.5 apart with 0.8 boxes overlap, since 0.5 × 2 < 1.6, and a touching enemy must
		// stop.
		right.transform.position = Player.transform.position + new Vector3 (0.5f, 0, 0);
		Host.Run ("*2");
		Assert.Equal (0, right.GetComponent<Rigidbody2D> ().velocity.x);
		// Moving the player 3 up separates the pair, and the enemy must head upward again.
		Player.transform.position += new Vector3 (0, 3, 0);
		Host.Run ("*2");
		Assert.True (right.GetComponent<Rigidbody2D> ().velocity.y > 1);
		// An enemy still in the pool has its health back at 3 after one frame.
		gm.enemyPool [5].GetComponent<enemy_script> ().health = 1;
		Host.Run ("");
		Assert.Equal (3, gm.enemyPool [5].GetComponent<enemy_script> ().health);
	}

	[Fact]
	public void ThreeHitsKillAnEnemyForTheScoreAndSometimesDropAHealthPack ()
	{
		Game ();
		int kills = 0;
		GameObject pack = null;
		// Drops depend on the seeded random values, so enemies are killed one by one, up to 40,
		// until a pack appears. Three player bullets kill each one and all of them return to the
		// pool.
		while (pack == null && kills < 40) {
			var enemy = gm.getEnemy (new Vector2 (4, 2), false, false);
			Host.Run ("");
			for (int i = 0; i < 3; i++)
				gm.getBullet (enemy.transform.position, true);
			Host.Run ("");
			kills++;
			Assert.False (enemy.GetComponent<enemy_script> ().isActive);
			Assert.Equal (gm.transform.position, enemy.transform.position);
			Assert.Equal ("Score: " + kills, gm.killLabel.text);
			Assert.Empty (ActiveBullets);
			pack = GameObject.FindWithTag ("Health Pack");
		}
		Assert.Equal (new [] { 4f, 2f }, new [] { pack.transform.position.x, pack.transform.position.y }.Select (c => (float)System.Math.Round (c)));
		// Each kill plays three hit clips and one death clip. The pack lies where the enemy died,
		// at (4, 2).
		Assert.Equal (new [] { 3 * kills, kills }, new [] { Played ("hit"), Played ("enemy death") });
	}

	[Fact]
	public void RangedEnemiesFireAtThePlayerEveryTimerMax ()
	{
		Game ();
		var enemy = gm.getEnemy (new Vector2 (-5, -2), true, false);
		int frames = 0;
		// The first shot should come at about 180 frames, which is 3 s of Time.time.
		while (ActiveBullets.Count == 0 && frames++ < 300)
			Host.Run ("");
		Assert.InRange (frames, 175, 185);
		var shot = ActiveBullets.Single ();
		Assert.False (shot.isPlayer);
		// The enemy is level with the player and to its left, so the shot's x velocity is
		// +bulletSpeed.
		Assert.Equal (enemy.GetComponent<EnemyShoot> ().bulletSpeed, shot.GetComponent<Rigidbody2D> ().velocity.x, 3);
	}

	[Fact]
	public void AnEnemyBulletTakesTwoHeartsThenThePlayerBlinksUnhurtByBulletsAndItsOwn ()
	{
		Game ();
		var stats = Player.GetComponent<PlayerStats> ();
		Assert.Equal (10, Hearts.childCount);
		// A player bullet on the player does nothing. The enemy bullet that follows takes 20
		// health, two hearts of 10.
		gm.getBullet (Player.transform.position, true);
		Host.Run ("*2");
		var bullet = gm.getBullet (Player.transform.position, false);
		Host.Run ("");
		Assert.Equal (new [] { 80, 8 }, new [] { stats.health, Hearts.childCount });
		Assert.False (bullet.GetComponent<BulletBehavior> ().isActive);
		Assert.Equal (1, Played ("damage"));
		var sprite = Player.GetComponent<SpriteRenderer> ();
		var shown = new List<bool> ();
		// For 55 of these frames, enemy bullets land during the one-second invulnerability and
		// must do no harm. Meanwhile the sprite turns off and on twice.
		for (int i = 0; i < 70; i++) {
			if (i < 55)
				gm.getBullet (Player.transform.position, false);
			Host.Run ("");
			shown.Add (sprite.enabled);
		}
		Assert.Equal (80, stats.health);
		Assert.Equal (new [] { true, false, true, false, true }, shown.Where ((s, i) => i == 0 || s != shown [i - 1]));
	}

	[Fact]
	public void TouchingAnEnemyTakesOneHeartAndAHealthPackGivesItBack ()
	{
		Game ();
		var stats = Player.GetComponent<PlayerStats> ();
		var enemy = gm.getEnemy (new Vector2 (4, -2), false, false);
		Vector3 start = Player.transform.position;
		Player.transform.position = GameObject.FindWithTag ("Tree").transform.position;
		Host.Run ("");
		Player.transform.position = start;
		// Touching an enemy takes 10 health, one heart.
		enemy.transform.position = Player.transform.position + new Vector3 (0.5f, 0, 0);
		Host.Run ("");
		Assert.Equal (new [] { 90, 9 }, new [] { stats.health, Hearts.childCount });
		// The pack is cloned from the prefab the enemies carry. Touching it restores health to 100
		// and destroys it, so it compares equal to null.
		var pack = (GameObject)Object.Instantiate (gm.enemyPrefab.GetComponent<enemy_script> ().healthPrefab, Player.transform.position, Quaternion.identity);
		Host.Run ("");
		Assert.Equal (new [] { 100, 10 }, new [] { stats.health, Hearts.childCount });
		Assert.True (pack == null);
	}

	[Fact]
	public void TheLastHeartGoesAndTheGameIsOverWithoutAThrow ()
	{
		Game ();
		// Ten health and one heart remain, and the bullet deals 20. Send does not swallow
		// exceptions, so a throw while removing hearts would fail the test.
		Player.GetComponent<PlayerStats> ().health = 10;
		for (int i = 1; i < 10; i++)
			Object.Destroy (Hearts.GetChild (i).gameObject);
		var enemy = gm.getEnemy (new Vector2 (4, 2), false, false);
		Host.Run ("");
		gm.getBullet (Player.transform.position, false);
		Host.Run ("*2");
		Assert.Equal (0, Hearts.childCount);
		Assert.True (gm.gameOverPanel.activeSelf);
		Assert.Null (Player);
		// With the player gone, enemies must keep moving.
		Host.Run ("*30");
		Assert.True (enemy.transform.position.x < 4);
	}

	[Fact]
	public void EscapePausesAndTheButtonsResumeRestartGoBackToTheMenuAndExit ()
	{
		Game ();
		// Pausing sets timeScale to 0, so deltaTime is 0 and Time.time holds still over the 10
		// frames.
		Host.Run ("Escape");
		float time = Time.time;
		Host.Run ("*10");
		Assert.True (gm.pausePanel.activeSelf);
		Assert.Equal (new [] { 0, time }, new [] { Time.timeScale, Time.time });
		Host.Run ("Escape");
		Assert.False (gm.pausePanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
		// The empty frame releases Escape. GetKeyDown compares with the previous frame, so the
		// next press counts as new.
		Host.Run ("");
		Host.Run ("Escape");
		Host.Run ("ResumeGame");
		Assert.False (gm.pausePanel.activeSelf);
		Assert.True (Time.time > time);
		Host.Run ("Escape");
		// Restart reloads scene 1 with a new manager and player and sets the time scale back to 1.
		Host.Run ("Restart *2");
		Assert.Equal (1, SceneManager.loadedScene);
		Assert.True (gm == null && GameObject.Find ("Player") != null && Time.timeScale == 1);
		Host.Run ("BackToMenu");
		Assert.Equal (0, SceneManager.loadedScene);
		Host.Run ("StartGame *2");
		Host.Run ("ExitGame *5");
		Assert.True (Application.quitting);
	}

	[Fact]
	public void TheBossComesAtFiftyKillsSweepsBulletsAndDiesOnItsBar ()
	{
		Game ();
		// One kill short of the threshold, no boss may appear. At the threshold it appears once,
		// with its clip, and fires bullets.
		gm.monsterKills = gm.killsToSpawnBoss - 1;
		Host.Run ("*30");
		Assert.Null (GameObject.Find ("Boss"));
		gm.monsterKills = gm.killsToSpawnBoss;
		Host.Run ("*30");
		Assert.Equal (1, Played ("boss spawn"));
		var boss = GameObject.Find ("Boss");
		var bar = GameObject.Find ("BossHealth").GetComponent<Slider> ();
		Assert.Contains (ActiveBullets, b => !b.isPlayer);
		var bossStats = boss.GetComponent<BossStats> ();
		// The three enemy bullets come first, then one player bullet. The bar must show exactly
		// one hit out of maxHealth.
		for (int i = 0; i < 3; i++)
			gm.getBullet (new Vector2 (), false);
		Host.Run ("");
		gm.getBullet (new Vector2 (), true);
		Host.Run ("*2");
		Assert.Equal (1 - 1 / bossStats.maxHealth, bar.value, 3);
		// The remaining maxHealth - 1 player bullets kill the boss and hide its bar.
		for (int i = 1; i < bossStats.maxHealth; i++)
			gm.getBullet (new Vector2 (), true);
		Host.Run ("*2");
		Assert.True (boss == null && !bar.gameObject.activeSelf);
	}

	[Fact]
	public void AntsHideInGrassAndThreeShotsOnTheGrassRevealThem ()
	{
		Game ();
		// Grass is spawned within x from -7 to 7 and y from -8.1 to 8.
		Assert.All (gm.grassPool, g => Assert.True (g.transform.position.x > -7 && g.transform.position.x < 7 && g.transform.position.y > -8.1f && g.transform.position.y < 8));
		var grass = gm.grassPool [0].GetComponent<GrassBehavior> ();
		var empty = gm.grassPool [1];
		// An ant placed on grass becomes its occupant. The grass moves to layer 0, and the ant's
		// sprite and box are switched off.
		var ant = gm.getEnemy (grass.transform.position, false, true);
		Host.Run ("");
		Assert.Equal (ant, grass.occupant);
		Assert.Equal (0, grass.gameObject.layer);
		Assert.False (ant.GetComponent<SpriteRenderer> ().enabled || ant.GetComponent<BoxCollider2D> ().enabled);
		// Enemy bullets on the occupied grass and player bullets on the empty grass must both
		// leave health at 3.
		for (int i = 0; i < 3; i++) {
			gm.getBullet (grass.transform.position, false);
			gm.getBullet (empty.transform.position, true);
		}
		Host.Run ("");
		Assert.Equal (new [] { 3f, 3f }, new [] { grass.health, empty.GetComponent<GrassBehavior> ().health });
		// Three player bullets on the occupied grass destroy it and reveal the ant, which counts
		// as a kill on the next frame.
		for (int i = 0; i < 3; i++)
			gm.getBullet (grass.transform.position, true);
		Host.Run ("");
		Assert.True (grass == null);
		Assert.True (ant.GetComponent<SpriteRenderer> ().enabled);
		Host.Run ("");
		Assert.Equal (1, gm.monsterKills);
		Vector3 tree = GameObject.FindWithTag ("Tree").transform.position;
		// Grass placed on the tree must be moved off it within a frame.
		empty.transform.position = tree;
		Host.Run ("");
		Assert.NotEqual (tree, empty.transform.position);
	}
}
