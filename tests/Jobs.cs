/*
 * Drives the game through its main menu, level select, hero and enemy play, pause, game over and
 * game clear, with one xUnit fact per feature, each starting from the main menu that Play opens.
 * Steps go in as text commands through Do, Open or the Level, Hang and KillAll helpers. Assertions
 * then read scene objects from Host.Objects, saved PlayerPrefs, shared static state such as
 * PlayerInfo, Common and GameData, the last animator trigger, and the log that Host appends to.
 * The last fact instead runs the example as a separate dotnet process on IPhonePlayer, feeding it
 * commands on standard input and keeping only output lines that start with ios.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game offers, played as a player would.</summary>
public class Jobs : Play
{
	[Fact]
	public void MainMenuOpens()
	{
		// A fresh start has the listener at full volume and the sound-on icon, the state that
		// MenuButtons later flips.
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("sound_on-001", Get<Image>("IconSound").sprite.name);
		// Ten tiles exist under PanelSelect before anything is unlocked; the tenth sits at (500,
		// -150) in its parent's local space, and the panel stays hidden until Play is clicked.
		var tiles = Host.Objects.Where(g => g.name == "ButtonSelect").ToList();
		Assert.Equal(10, tiles.Count);
		Assert.Equal(new Vector3(500, -150, 0), tiles[9].transform.localPosition);
		Assert.All(tiles, t => Assert.Equal("PanelSelect", t.transform.parent.gameObject.name));
		Assert.False(Object("PanelSelect").activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("ninja_mainmenu"));
	}

	[Fact]
	public void LevelTile()
	{
		// With these settings only the first tile is drawn as on, with rank sprite a; the second
		// uses the off font and sprite, and the third hides its ranking image.
		Open("LevelOpen=2\nLevel_1=1");
		// Tiles are found by their ButtonSelect component rather than by name, in Host.Objects
		// order.
		var tiles = Host.Objects.Select(g => g.GetComponent<ButtonSelect>()).Where(b => b != null).ToList();
		Assert.Equal("1", tiles[0].textLevel.text);
		Assert.Equal("Level", tiles[0].textLevel.font.name);
		Assert.Equal("level_on", tiles[0].background.sprite.name);
		Assert.Equal("a", tiles[0].ranking.sprite.name);
		Assert.True(tiles[0].ranking.gameObject.activeSelf);
		Assert.False(tiles[2].ranking.gameObject.activeSelf);
		Assert.Equal("LevelOff", tiles[1].textLevel.font.name);
		Assert.Equal("level_off", tiles[1].background.sprite.name);
	}

	[Fact]
	public void MenuButtons()
	{
		Do("click MainMenu ButtonPlayClicked");
		Assert.True(Object("PanelSelect").activeSelf);
		// Closing the select panel and then opening the tutorial leaves only the tutorial visible.
		Do("click MainMenu ButtonCloseClicked", "click MainMenu ButtonTutorialClicked");
		Assert.False(Object("PanelSelect").activeSelf);
		Assert.True(Object("PanelTutorial").activeSelf);
		Do("click MainMenu ButtonCloseTutorialClicked", "click MainMenu ButtonSoundClicked");
		Assert.False(Object("PanelTutorial").activeSelf);
		// One Sound click stores AudioOn as 1 while muting the listener and switching to the
		// sound_off-001 icon.
		Assert.Equal(1, PlayerPrefs.GetInt("AudioOn"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound_off-001", Get<Image>("IconSound").sprite.name);
		Do("click MainMenu ButtonPolicyClicked", "click MainMenu ButtonRateClicked");
		// Policy and Rate show up as url lines in the log, and Rate also sets Common.IsRated.
		Assert.Contains("url https://policy.example/policy-for-android-game/", log);
		Assert.Contains("url market://details?id=com.example.stealth", log);
		Assert.True(Common.IsRated);
		// Escape on the main menu logs quit after one short wait.
		Do("press Escape", "wait 0.05");
		Assert.Contains("quit", log);
	}

	[Fact]
	public void LevelSelect()
	{
		Open("LevelOpen=6");
		Do("click MainMenu ButtonPlayClicked", "click ButtonSelect#2 ButtonClicked", "click ButtonSelect#4 ButtonClicked");
		// After these clicks TextComingSoon shows and no Level scene has loaded; the message is
		// hidden again by 3.1 seconds.
		Assert.True(Object("TextComingSoon").activeSelf);
		Assert.DoesNotContain(log, l => l.StartsWith("scene Level"));
		Do("wait 3.1");
		Assert.False(Object("TextComingSoon").activeSelf);
		Do("click ButtonSelect#5 ButtonClicked");
		Assert.Equal("scene Level_3", log.Last());
		Assert.Equal(3, Common.CLevel);
	}

	[Fact]
	public void MenuBackground()
	{
		// The menu background runs on a timer: at 2 s the Hero runs, by 3 s it stands at x = 0
		// with trigger ide, and by 8 s three Enemy objects exist, the second at x = 1 and the
		// third between -9 and 0.
		Do("wait 2");
		Assert.Equal("run", Trigger("Hero"));
		Do("wait 1");
		Assert.Equal(0f, Object("Hero").transform.position.x, 3);
		Assert.Equal("ide", Trigger("Hero"));
		Do("wait 5");
		var enemies = Host.Objects.Where(g => g.name == "Enemy").ToList();
		Assert.Equal(3, enemies.Count);
		Assert.Equal(1, enemies[1].transform.position.x);
		Assert.InRange(enemies[2].transform.position.x, -9, 0);
	}

	[Fact]
	public void HeroMovement()
	{
		Level();
		// After RightClicked false and half a second, the player is near x = -2 with the run
		// trigger.
		Do("click Control RightClicked false", "wait 0.5");
		Assert.Equal(-2, Object("Player").transform.position.x, 1);
		Assert.Equal("run", Trigger("Player"));
		// Jump sets the Jump stage with an upward speed of 8; Hang then grabs a platform and
		// switches to Climb.
		Do("click Control RightClicked true", "press Jump", "wait 0.05");
		Assert.Equal(PlayerStage.Jump, Get<Player>("Player").stage);
		Assert.Equal(8, Get<Rigidbody2D>("Player").velocity.y);
		Hang();
		Assert.Equal(PlayerStage.Climb, Get<Player>("Player").stage);
		// Pressing Down and leaving the platform turns off topBox, and two seconds later
		// PlayerInfo.IsDie is set.
		Do("press Down", "wait 0.05", "leave Player Platform", "wait 2");
		Assert.False(Get<Player>("Player").topBox.enabled);
		Assert.True(PlayerInfo.IsDie);
	}

	[Fact]
	public void HeroAttack()
	{
		Level();
		// Entering PlayerTrigger puts Enemy within reach; Attack plays hit and zeroes the player's
		// x velocity.
		Do("enter PlayerTrigger Enemy", "click Control LeftClicked false", "press Attack", "wait 0.1");
		Assert.Equal("hit", Trigger("Player"));
		Assert.Equal(0, Get<Rigidbody2D>("Player").velocity.x);
		// AttackEnemy kills only Enemy, the one that entered the trigger; after AttackDone the
		// player moves at -4 on x.
		Do("click Player AttackEnemy", "click Player AttackDone", "wait 0.05");
		Assert.True(Get<Enemy>("Enemy").IsDie);
		Assert.False(Get<Enemy>("GunEnemy").IsDie);
		Assert.Equal(-4, Get<Rigidbody2D>("Player").velocity.x);
	}

	[Fact]
	public void Enemy()
	{
		Level();
		Do("enter Enemy ReverseRight", "wait 0.05");
		Assert.Equal(-2, Get<Rigidbody2D>("Enemy").velocity.x);
		// Once the hero enters EnemyCheck, PhatHien counts 1 and the enemy ends near x = -2; 4.1 s
		// later its x scale is -1, and 3.1 s after that it is 1 again.
		Do("enter PlayerTrigger EnemyCheck", "wait 1");
		Assert.Equal(1, PlayerInfo.PhatHien);
		Assert.InRange(Object("Enemy").transform.position.x, -2.5f, -1.5f);
		Do("wait 4.1");
		Assert.Equal(-1, Object("Enemy").transform.localScale.x);
		Do("wait 3.1");
		Assert.Equal(1, Object("Enemy").transform.localScale.x);
		Do("enter Enemy Player", "wait 0.05", "click Enemy AttackPlayer");
		Assert.Equal("hit", Trigger("Enemy"));
		Assert.True(PlayerInfo.IsDie);
		// Die is called twice, yet Giet rises only to 1 and Enemy_die sounds once.
		Do("click Enemy Die", "click Enemy Die");
		Assert.Equal(1, PlayerInfo.Giet);
		Assert.Single(log, "sound Enemy_die");
		// HitEffect removes itself once it is sent to stage 1.
		Do("click HitEffect ToStage 1", "wait 0.05");
		Assert.Null(Object("HitEffect"));
	}

	[Fact]
	public void GunEnemy()
	{
		Level();
		// GunEnemy fires when the Player enters EnemyCheckGun; 0.1 s after BeginBullet the Bullet
		// is at x = 4.5 and z = -3.
		Do("enter EnemyCheckGun Player", "wait 0.05");
		Assert.Equal("hit", Trigger("GunEnemy"));
		Do("click GunEnemy BeginBullet", "wait 0.1");
		var position = Object("Bullet").transform.position;
		Assert.Equal(4.5f, position.x, 3);
		Assert.Equal(-3, position.z);
		// The hit sets the explosive trigger, stops the bullet, kills the player and knocks them
		// to (-4, 4); Remove then destroys the bullet.
		Do("enter Bullet Player");
		Assert.Equal("explosive", Trigger("Bullet"));
		Assert.Equal(0, Get<Rigidbody2D>("Bullet").velocity.x);
		Assert.True(PlayerInfo.IsDie);
		Assert.Equal(new Vector2(-4, 4), Get<Rigidbody2D>("Player").velocity);
		Do("click Bullet Remove", "wait 0.05");
		Assert.Null(Object("Bullet"));
	}

	[Fact]
	public void Grip()
	{
		Level();
		Hang();
		Do("wait 2");
		// Hanging drains the GripBar: about 0.6 is left after 2 s and about 0.2 after 5.1 s, by
		// which time the player has switched to ClimbJump.
		Assert.Equal(0.6f, Get<Image>("GripBar").fillAmount, 1);
		Do("wait 3.1");
		Assert.Equal(PlayerStage.ClimbJump, Get<Player>("Player").stage);
		Assert.Equal(0.2f, Get<Image>("GripBar").fillAmount, 1);
	}

	[Fact]
	public void LevelFlow()
	{
		// PhatHien is set before Level() to show that entering a level resets it to 0.
		PlayerInfo.PhatHien = 3;
		Level();
		Assert.Equal(0, PlayerInfo.PhatHien);
		Assert.False(Object("PauseBanner").activeSelf);
		// Escape pauses by setting Time.timeScale to 0 and showing PauseBanner; Close resumes
		// before KillAll.
		Do("press Escape", "wait 0.05");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Object("PauseBanner").activeSelf);
		Do("click PauseBanner ButtonCloseClicked");
		KillAll();
		// The clear banner appears between 0.9 and 1.1 seconds after the last kill.
		Do("wait 0.9");
		Assert.False(Object("GameClearBanner").activeSelf);
		Do("wait 0.2");
		Assert.True(Object("GameClearBanner").activeSelf);
	}

	[Fact]
	public void PauseBanner()
	{
		Level();
		Do("click GamePlayControl ButtonPauseClicked", "wait 0.05", "click PauseBanner ButtonSoundClicked");
		// The pause banner uses the sprite sound_off, without the -001 suffix of the main menu
		// icon.
		Assert.Equal("sound_off", Get<Image>("IconSound").sprite.name);
		Assert.Equal(0, AudioListener.volume);
		Do("click PauseBanner ButtonCloseClicked");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Object("PauseBanner").activeSelf);
		Do("press Escape", "wait 0.05", "click PauseBanner ButtonResetClicked");
		Assert.Equal("scene Level_1", log.Last());
		Assert.Equal(1, Time.timeScale);
		Do("press Escape", "wait 0.05", "click PauseBanner ButtonBackClicked");
		Assert.Equal("scene MainMenu", log.Last());
	}

	[Fact]
	public void GameOver()
	{
		Level();
		// One AttackPlayer call shows GameOverBanner between 0.9 and 1.1 s and writes ninja_over
		// as 4.
		Do("click Enemy AttackPlayer", "wait 0.9");
		Assert.False(Object("GameOverBanner").activeSelf);
		Do("wait 0.2");
		Assert.True(Object("GameOverBanner").activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("ninja_over"));
		Do("click GameOverBanner ButtonResetClicked");
		Assert.Equal("scene Level_1", log.Last());
		// After Reset reloads Level_1, the game-over flow runs again to check that Back goes to
		// the main menu.
		Do("wait 0.05", "click Enemy AttackPlayer", "wait 1.1", "click GameOverBanner ButtonBackClicked");
		Assert.Equal("scene MainMenu", log.Last());
	}

	[Fact]
	public void GameClear()
	{
		// Stored rank 2 plus GameOverCount=1: one alert and two kills give a_color, rank 1
		// replaces 2, ninja_over becomes 4 and Common.IsRated is set.
		Open("Level_1=2\nGameOverCount=1");
		Level();
		Do("enter PlayerTrigger EnemyCheck");
		KillAll();
		Do("wait 1.1");
		Assert.Equal("a_color", Get<Image>("ImageRanking").sprite.name);
		Assert.Equal("ALERT: 1", Get<Text>("TextAlert").text);
		Assert.Equal("SLIENT KILL: 2", Get<Text>("TextKill").text);
		Assert.Equal(1, GameData.GetRanking(1));
		Assert.Equal(4, PlayerPrefs.GetInt("ninja_over"));
		Assert.True(Common.IsRated);
		Do("click GameClearBanner ButtonResetClicked");
		Assert.Equal("scene Level_1", log.Last());
		Do("wait 0.05");
		KillAll();
		Do("wait 1.1", "click GameClearBanner ButtonNextClicked");
		// Next after clearing Level_1 loads Level_2 and raises GameData.MaxLevel to 2.
		Assert.Equal("scene Level_2", log.Last());
		Assert.Equal(2, GameData.MaxLevel);
	}

	[Fact]
	public void ScreenEdges()
	{
		Level();
		// Both edges must sit at ±8.89 to two decimals.
		Assert.Equal(-8.89f, Object("EdgeLeft").transform.position.x, 2);
		Assert.Equal(8.89f, Object("EdgeRight").transform.position.x, 2);
	}

	[Fact]
	public void AdsAndRatingReachTheIosPlugInOnIPhone()
	{
		// A temporary folder holds settings.txt with GameOverCount=1 and serves as the child's
		// working directory.
		var folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(folder, "settings.txt"), "GameOverCount=1");
		var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll") + " IPhonePlayer")
		{
			WorkingDirectory = folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		using var example = Process.Start(start);
		// back pauses and returns to the menu; the script enters level 1, goes back, enters again,
		// kills both enemies, waits out the clear banner, goes back and clicks Rate.
		var back = "press Escape\nwait 0.05\nclick PauseBanner ButtonBackClicked\nwait 0.05\n";
		example.StandardInput.Write("wait 0.05\nclick ButtonSelect#1 ButtonClicked\nwait 0.05\n" + back
			+ "click ButtonSelect#1 ButtonClicked\nwait 0.05\nclick Enemy Die\nclick GunEnemy Die\nwait 1.1\n" + back
			+ "click MainMenu ButtonRateClicked\n");
		// Closing standard input ends the script, and all output is read before WaitForExit so the
		// child cannot block on a full pipe.
		example.StandardInput.Close();
		var calls = example.StandardOutput.ReadToEnd().Split('\n').Where(l => l.StartsWith("ios ")).ToArray();
		example.WaitForExit();
		Directory.Delete(folder, true);
		// Exactly these three ios calls are expected, in this order.
		Assert.Equal(new[] { "ios IOSShowRateAlert", "ios IOSShowCBAds", "ios IOSOpenRate" }, calls);
	}
}
