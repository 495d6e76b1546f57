// The host's part: the scenes and prefabs that Unity's editor would save, built in code with the game's
// own scripts (no scene file is written).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must run before the first SceneManager.LoadScene: Host.Load looks up the builder stored here and
/// runs it after destroying the previous scene's objects.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// RegisterPrefab takes the tile and its children off the live list, so Load never destroys
		// them and Frame never runs this ButtonSelect; scenes use copies made by Instantiate.
		var tile = Make("ButtonSelect");
		var button = tile.AddComponent<ButtonSelect>();
		button.background = Make("Background", tile.transform).AddComponent<Image>();
		button.textLevel = Make("TextLevel", tile.transform).AddComponent<Text>();
		button.ranking = Make("Ranking", tile.transform).AddComponent<Image>();
		Host.RegisterPrefab("Prefab/ButtonSelect", tile);

		var bullet = Make("Bullet");
		bullet.AddComponent<Bullet>();
		// Otherwise each 1/60-second frame would lower its vertical speed by about 0.16, as a
		// bullet gets no collision contact to rest on.
		bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
		bullet.AddComponent<Animator>();
		bullet.AddComponent<BoxCollider2D>().isTrigger = true;
		Host.RegisterPrefab("Prefab/Bullet", bullet);

		var hitEffect = Make("HitEffect");
		hitEffect.AddComponent<AnimationControl>();
		Host.RegisterPrefab("Prefab/HitEffect", hitEffect);

		Host.RegisterScene("MainMenu", MainMenu);
		for (int level = 1; level <= 4; level++) Host.RegisterScene(GameData.LevelKey(level), Level);
	}

	static void MainMenu()
	{
		MainCamera();
		var menu = Make("MainMenu").AddComponent<MainMenu>();
		menu.panelTutorial = Hidden(Make("PanelTutorial", menu.transform));
		// Replaced before parenting, because the RectTransform starts without a parent; parented
		// first, the menu would keep the discarded Transform as its child.
		var select = new GameObject("PanelSelect");
		menu.panelSelect = select.AddComponent<RectTransform>();
		menu.panelSelect.SetParent(menu.transform);
		menu.iconSound = Make("IconSound", menu.transform).AddComponent<Image>();
		menu.textComingSoon = Make("TextComingSoon", menu.transform);
		menu.textComingSoon.AddComponent<Text>().text = "COMING SOON";
		Hidden(menu.textComingSoon);

		var background = Make("MainMenuAnimation").AddComponent<MainMenuAnimation>();
		background.playerTF = Make("Hero", background.transform, -5, -2).transform;
		background.playerTF.gameObject.AddComponent<Animator>();
		background.enemyClone = Make("Enemy", background.transform, -9, -2).transform;
		background.enemyClone.gameObject.AddComponent<Animator>();
	}

	static void Level()
	{
		var camera = MainCamera();
		var edges = camera.AddComponent<MainCamera>();
		edges.leftGO = Make("EdgeLeft", camera.transform);
		edges.rightGO = Make("EdgeRight", camera.transform);

		// Both boxes are solid; with no trigger collider on the Player, trigger messages to other
		// objects carry topBox while it is enabled.
		var player = Make("Player", null, -4, 0, "Player");
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Animator>();
		var hero = player.AddComponent<Player>();
		hero.topBox = player.AddComponent<BoxCollider2D>();
		hero.bottomBox = player.AddComponent<BoxCollider2D>();
		Trigger(Make("PlayerTrigger")).AddComponent<PlayerTrigger>();
		Make("Control").AddComponent<Control>();

		// The host detects no overlaps: these bodies meet others only through touch, enter and
		// similar commands or the AfterFrame below, with their scale as their box.
		var ground = Make("Ground", null, 0, -1, "Ground", 30, 1);
		Make("Platform", null, -4, 2.5f, "Climb", 4, 0.5f);
		Make("Wall", null, -9, 0, "Side", 1, 10);
		Trigger(Make("ReverseLeft", null, 0, 0, "Reverse"));
		Trigger(Make("ReverseRight", null, 4, 0, "Reverse"));

		var group = Make("EnemyGroup");
		var walker = Enemy("Enemy", group.transform, 2);
		var gunner = Enemy("GunEnemy", group.transform, 6);
		gunner.nonMove = true;
		gunner.transform.localScale = new Vector3(-1, 1, 1);
		// The flip mirrors children too: GunPos at local (0.5, 0.2) under the gunner at (6, 0)
		// lands at world (5.5, 0.2).
		gunner.gunPos = Make("GunPos", gunner.transform, 0.5f, 0.2f);
		Trigger(Make("EnemyCheckGun", gunner.transform)).AddComponent<EnemyCheckGun>();

		var control = Make("GamePlayControl").AddComponent<GamePlayControl>();
		control.pauseBanner = Make("PauseBanner", control.transform);
		control.pauseBanner.AddComponent<PauseBanner>().iconSound = Make("IconSound", control.pauseBanner.transform).AddComponent<Image>();
		control.gameOverBanner = Make("GameOverBanner", control.transform);
		control.gameOverBanner.AddComponent<GameOver>();
		control.gameClearBanner = Make("GameClearBanner", control.transform);
		var clear = control.gameClearBanner.AddComponent<GameClear>();
		clear.imageRanking = Make("ImageRanking", clear.transform).AddComponent<Image>();
		clear.textAlert = Make("TextAlert", clear.transform).AddComponent<Text>();
		clear.textKill = Make("TextKill", clear.transform).AddComponent<Text>();
		// While inactive, Frame neither starts nor updates their scripts, so each Start waits
		// until the banner is shown.
		Hidden(control.pauseBanner);
		Hidden(control.gameOverBanner);
		Hidden(control.gameClearBanner);

		var grip = Make("Grip").AddComponent<Grip>();
		grip.imageProcess = Make("GripBar", grip.transform).AddComponent<Image>();

		// The hero and the enemies stand on the ground once their Start has run.
		Host.AfterFrame(() =>
		{
			// Player at (-4, 0), size 1 × 1, and ground at (0, -1), size 30 × 1, give an x ratio
			// of 4/31 and a y ratio of 1/2, so Impact zeroes the hero's downward speed and the
			// lasting contact stops gravity.
			Host.Collide(player, ground, true);
			Host.Collide(walker.gameObject, ground, true);
			Host.Collide(gunner.gameObject, ground, true);
		});
	}

	static Enemy Enemy(string name, Transform group, float x)
	{
		var enemy = Trigger(Make(name, group, x, 0, "Enemy"));
		enemy.AddComponent<Rigidbody2D>();
		enemy.AddComponent<Animator>();
		Trigger(Make("EnemyCheck", enemy.transform)).AddComponent<EnemyCheck>();
		return enemy.AddComponent<Enemy>();
	}

	static GameObject MainCamera()
	{
		// Each scene builds its own camera, since Load destroys the old one; Camera.main takes the
		// first active object with this tag.
		var camera = Make("Main Camera", null, 0, 0, "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>An object at (x, y) under the parent; its scale is its size for the stand-in's contacts.</summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", float width = 1, float height = 1)
	{
		var gameObject = new GameObject(name) { tag = tag };
		// Parenting comes first so that x and y are taken relative to the parent, scaled by its
		// scale.
		gameObject.transform.SetParent(parent);
		gameObject.transform.localPosition = new Vector3(x, y, 0);
		gameObject.transform.localScale = new Vector3(width, height, 1);
		return gameObject;
	}

	static GameObject Trigger(GameObject gameObject)
	{
		gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		return gameObject;
	}

	static GameObject Hidden(GameObject gameObject)
	{
		// Inactive objects and their children are skipped by Frame and by GameObject.Find.
		gameObject.SetActive(false);
		return gameObject;
	}
}
