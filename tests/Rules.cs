/*
 * Checks edge cases behind the feature tests: rank storage, Next after the level opened from tile
 * #7, a clear after death, a second jump in the air, and an enemy destroyed while in reach.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, where a fault would hide.</summary>
public class Rules : Play
{
	[Fact]
	public void OnlyABetterRankIsStoredAndAStoredRankOfFourOrMoreShowsF()
	{
		// Level_2=4 makes the third Ranking image show f; four alerts earn f_color, but the stored
		// rank 1 for level 1 is kept and its tile still shows a.
		Open("Level_1=1\nLevel_2=4");
		Assert.Equal("f", Host.Objects.Where(g => g.name == "Ranking").ElementAt(2).GetComponent<Image>().sprite.name);
		Assert.False(Object("PanelSelect").activeSelf);
		Level();
		Do("enter PlayerTrigger EnemyCheck", "enter PlayerTrigger EnemyCheck", "enter PlayerTrigger EnemyCheck", "enter PlayerTrigger EnemyCheck");
		KillAll();
		Do("wait 1.1");
		Assert.Equal("f_color", Get<Image>("ImageRanking").sprite.name);
		Assert.Equal(1, GameData.GetRanking(1));
		Do("click PauseBanner ButtonBackClicked", "wait 0.05");
		Assert.Equal("a", Get<Image>("Ranking").sprite.name);
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToTheMenu()
	{
		Open("LevelOpen=4");
		// Next after clearing the level opened by tile #7 returns to MainMenu and sets MaxLevel to
		// 5.
		Do("click ButtonSelect#7 ButtonClicked", "wait 0.05");
		KillAll();
		Do("wait 1.1", "click GameClearBanner ButtonNextClicked");
		Assert.Equal("scene MainMenu", log.Last());
		Assert.Equal(5, GameData.MaxLevel);
	}

	[Fact]
	public void ClearIsHeldBackWhenTheHeroDied()
	{
		Level();
		KillAll();
		// Dying after all kills shows GameOverBanner and keeps GameClearBanner hidden.
		Do("click Enemy AttackPlayer", "wait 1.2");
		Assert.False(Object("GameClearBanner").activeSelf);
		Assert.True(Object("GameOverBanner").activeSelf);
	}

	[Fact]
	public void JumpIsRefusedInTheAir()
	{
		Level();
		// A second Jump after leaving the ground is ignored, so the y speed stays between 4 and 6
		// rather than returning to 8.
		Do("press Jump", "wait 0.05", "leave Player Ground", "wait 0.3", "press Jump", "wait 0.02");
		Assert.InRange(Get<Rigidbody2D>("Player").velocity.y, 4, 6);
	}

	[Fact]
	public void ADestroyedEnemyLeavesTheHitList()
	{
		Level();
		Do("enter PlayerTrigger Enemy");
		// Destroying Enemy while it is listed must drop it from ListEnemys without logging an
		// exception.
		UnityEngine.Object.Destroy(Object("Enemy"));
		Do("wait 0.05", "press Attack", "wait 0.05", "click Player AttackEnemy");
		Assert.Empty(Get<PlayerTrigger>("PlayerTrigger").ListEnemys);
		Assert.DoesNotContain(log, l => l.StartsWith("exception"));
	}
}
