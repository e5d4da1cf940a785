// The host's part: the two scenes as Unity's scene files would hold them, with the inspector's values.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Layer numbers for the grass, ant and tree objects. The enemy prefabs built by Enemy, other
	/// than the ant, keep layer 0.
	/// </summary>
	const int GrassLayer = 8, AntLayer = 9, TreeLayer = 10;

	// The UI buttons, each calling the method of its name.
	public static readonly string[] buttons = { "StartGame", "ResumeGame", "Restart", "BackToMenu", "ExitGame" };

	/// <summary>
	/// Index 0 is the menu and index 1 the game, the numbers that SceneManager.LoadScene uses.
	/// Clearing first keeps those indices when Register is called again, as each test does.
	/// </summary>
	public static void Register ()
	{
		SceneManager.scenes.Clear ();
		SceneManager.scenes.Add (Menu);
		SceneManager.scenes.Add (Game);
	}

	/// <summary>
	/// The parent is attached before localPosition is set. Otherwise the parent setter, which keeps
	/// the world position, would convert the given x and y from world space.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
	{
		var go = new GameObject (name) { tag = tag };
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	/// <summary>
	/// A square box. A trigger box makes Physics2D.Step send OnTriggerEnter2D instead of the
	/// collision messages.
	/// </summary>
	static void Box (GameObject go, float side, bool trigger)
	{
		var box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (side, side);
		box.isTrigger = trigger;
	}

	static void Menu ()
	{
		Make ("Menu").AddComponent<MenuScript> ();
	}

	/// <summary>
	/// Each prefab is built live and then pulled out of the scene by AsPrefab, so only the camera,
	/// manager, UI, player, gun, spawners and tree stay in play. References set before AsPrefab
	/// that point outside the prefab, such as the bullet's gameManager, are not remapped by
	/// Instantiate, so clones keep pointing at the live manager.
	/// </summary>
	static void Game ()
	{
		var camera = Make ("Main Camera", 0, 0, "MainCamera");
		camera.transform.position = new Vector3 (0, 0, -10);
		camera.AddComponent<Camera> ();
		var follow = camera.AddComponent<CameraFollow> ();
		// The bounds clamp the camera: a player at (20, -20) leaves it at (1, -3), as the tests
		// check.
		follow.xMin = -1; follow.xMax = 1; follow.yMin = -3; follow.yMax = 3;

		// The tests expect inactive bullets and enemies to sit at this position, (100, 100).
		var manager = Make ("GameManager", 100, 100);
		var gm = manager.AddComponent<GameManagerScript> ();
		gm.bulletPoolWillGrow = true;

		gm.killLabel = Make ("Score").AddComponent<Text> ();
		gm.killLabel.text = "Score: 0";
		Make ("BossHealth").AddComponent<Slider> ().value = 1;
		gm.gameOverPanel = Make ("Game Over Panel");
		gm.gameOverPanel.SetActive (false);
		gm.pausePanel = Make ("Pause Panel");
		gm.pausePanel.SetActive (false);
		var hearts = Make ("PlayerHealth", -6, 4).AddComponent<PlayerHealthDisplay> ();
		hearts.healthPrefab = Make ("Heart").AsPrefab ();

		// The pack leaves the scene, so FindWithTag("Health Pack") can find only copies dropped
		// during play.
		var pack = Make ("Health Pack", 0, 0, "Health Pack");
		Box (pack, 0.5f, true);
		pack.AsPrefab ();

		var bullet = Make ("Bullet", 0, 0, "Bullet");
		Box (bullet, 0.2f, true);
		bullet.AddComponent<Rigidbody2D> ();
		bullet.AddComponent<BulletBehavior> ().gameManager = manager;
		gm.bulletPrefab = bullet.AsPrefab ();

		// All three enemy prefabs share the one pack object as the drop they carry in
		// healthPrefab.
		gm.enemyPrefab = Enemy ("Enemy", "Enemy", 0, pack, false);
		gm.rangeEnemyPrefab = Enemy ("Range Enemy", "Enemy", 0, pack, true);
		gm.antPrefab = Enemy ("Ant", "Ant Bazooka", AntLayer, pack, true);
		gm.antPrefab.AddComponent<AntBehavior> ();

		var boss = Make ("Boss");
		Box (boss, 2, false);
		var bossStats = boss.AddComponent<BossStats> ();
		bossStats.maxHealth = 30;
		bossStats.spawn = new AudioClip ("boss spawn", 2);
		bossStats.bossSpawn = boss.AddComponent<AudioSource> ();
		var shooter = boss.AddComponent<BossShooter> ();
		shooter.angle = 60; shooter.speed = 2; shooter.bulletSpeed = 6; shooter.shootTimerMax = 0.2f;
		// The boss's fire point sits 1.2 units along its local x axis, so it turns with the boss.
		Make ("FirePoint", 1.2f, 0, "Untagged", boss);
		gm.bossPrefab = boss.AsPrefab ();

		var grass = Make ("Grass", 0, 0, "Grass Patch");
		grass.layer = GrassLayer;
		Box (grass, 1, true);
		grass.AddComponent<GrassBehavior> ();
		gm.grassPrefab = grass.AsPrefab ();

		var player = Make ("Player", 0, -2, "Player");
		var body = player.AddComponent<Rigidbody2D> ();
		body.drag = 10;
		Box (player, 0.8f, false);
		player.AddComponent<SpriteRenderer> ();
		player.AddComponent<Animator> ();
		player.AddComponent<AudioSource> ();
		var playerStats = player.AddComponent<PlayerStats> ();
		playerStats.gameManager = manager;
		playerStats.maxInvulnerableTime = 1;
		playerStats.takeDmg = new AudioClip ("damage", 0.3f);
		playerStats.sound = new AudioClip ("walk", 0.4f);
		playerStats.playerHealth = hearts.gameObject;
		var controls = player.AddComponent<PlayerControls> ();
		controls.Up = KeyCode.W; controls.Down = KeyCode.S; controls.Left = KeyCode.A; controls.Right = KeyCode.D;
		// With a factor of about 1/√2, each axis of a diagonal gets 5 × 0.7071 ≈ 3.54. The total
		// speed then stays near 5.
		controls.speed = 5; controls.diagSpeedFactor = 0.7071f;
		controls.ps = playerStats;
		controls.rb2d = body;
		player.AddComponent<PlayerSpriteRotation> ();
		player.AddComponent<SpriteOrder> ();

		// The gun sits at the player's origin, and its FirePoint is 0.6 along the gun's local x
		// axis. The point therefore swings round as the gun turns.
		var gun = Make ("Gun", 0, 0, "Untagged", player);
		gun.AddComponent<GunRotation> ().rotationOffset = 0;
		gun.AddComponent<AudioSource> ();
		var weapon = gun.AddComponent<Weapon> ();
		weapon.fireRate = 5; weapon.bulletSpeed = 10; weapon.gameManager = manager;
		weapon.shootSound = new AudioClip ("shoot", 0.1f);
		Make ("FirePoint", 0.6f, 0, "Untagged", gun);

		// Neither flag set means melee enemies. The three spawners differ only in timerMax and
		// which flag is set.
		Spawner ("Melee Spawner", manager, 2, false, false);
		Spawner ("Range Spawner", manager, 4, true, false);
		Spawner ("Ant Spawner", manager, 5, false, true);

		var tree = Make ("Tree", 3, 2, "Tree");
		tree.layer = TreeLayer;
		Box (tree, 1, false);
	}

	static GameObject Enemy (string name, string tag, int layer, GameObject pack, bool shoots)
	{
		var enemy = Make (name, 0, 0, tag);
		enemy.layer = layer;
		var script = enemy.AddComponent<enemy_script> ();
		script.maxSpeed = 2;
		script.healthPrefab = pack;
		script.takeDmg = new AudioClip ("hit", 0.1f);
		script.deathSound = new AudioClip ("enemy death", 0.3f);
		enemy.AddComponent<Rigidbody2D> ();
		Box (enemy, 0.8f, false);
		enemy.AddComponent<SpriteRenderer> ();
		enemy.AddComponent<AudioSource> ();
		enemy.AddComponent<SpriteOrder> ();
		// Only shooting enemies get EnemyShoot and a fire point 0.5 ahead of the body.
		if (shoots) {
			enemy.AddComponent<EnemyShoot> ().bulletSpeed = 5;
			Make ("FirePoint", 0.5f, 0, "Untagged", enemy);
		}
		return enemy.AsPrefab ();
	}

	static void Spawner (string name, GameObject manager, float timerMax, bool ranged, bool ant)
	{
		var spawn = Make (name).AddComponent<EnemySpawn> ();
		spawn.gameManager = manager;
		spawn.timerMax = timerMax;
		spawn.isRangeEnemy = ranged;
		spawn.isAnt = ant;
	}
}
