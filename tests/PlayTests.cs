/*
 * Tests of core play in a fresh stage: shooting, scoring, items, damage, pause and game over.
 * Enemies, mostly Enemy13, are spawned at set points with lowered life, so a known number of hits
 * kill them. Shots and items placed at (-200, 0) meet the player at its starting point. The
 * asserts read GameManager statics, the player and the Game scene's HUD text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static EnemyManager Enemy(string prefab, float x, float y) => Play.Spawn(prefab, x, y).GetComponent<EnemyManager>();

	[Fact]
	public void ShotsInFrontOfAnEnemyScoreTheHitsAndTheKill()
	{
		Play.Stage();
		EnemyManager e = Enemy("Enemy13", -120, 0);
		e.life = 3;
		// Holding z fires shots ahead until the enemy is gone.
		Play.Until(() => !e, 200, "z");
		// Three hits of 10, then the kill's score of 100.
		Assert.Equal(130, GameManager.GameScore);
		Assert.Equal(1, Scenes.Game.EnemyDestroyCount);
	}

	[Fact]
	public void AKilledEnemyLeavesAnExplosionAndItsItems()
	{
		Play.Stage();
		EnemyManager e = Enemy("Enemy13", 0, 100);
		e.life = 1;
		// Two shots in the frame of the kill pay it once.
		Play.Shoot(new Vector3(0, 100, 0));
		Play.Shoot(new Vector3(0, 100, 0));
		Play.Frames(2);
		Assert.False(e);
		// The kill drops two score items.
		Assert.Equal(2, Scenes.Game.EnemyParent.GetComponentsInChildren<ItemScore>(false).Length);
		Assert.Equal(1, Scenes.Game.EnemyDestroyCount);
		Assert.NotEmpty(EffectManager.Instance.gameObject.GetComponentsInChildren<SimpleSpriteAnime>(false));
	}

	[Fact]
	public void AnEnemyBulletCostsALifeThenTheLastOneOpensTheGameOverMenu()
	{
		Play.Stage();
		PlayerManager player = Scenes.Player;
		Play.EnemyShot(new Vector3(-200, 0, 0));
		Play.Frames(2);
		Assert.Equal(2, player.life);
		// One hit takes a life and sets DamageFlag, and the HUD shows the lives left.
		Assert.True(GameManager.DamageFlag);
		Assert.Equal("@X2", Menus.Field<AsciiFontManager>(Scenes.Game, "textLife").text);

		Play.EnemyShot(new Vector3(-200, 0, 0));
		Play.Frames(2);
		// A second hit right after costs nothing.
		Assert.Equal(2, player.life);

		player.life = 1;
		// 120 frames pass before the next shot, and at 1 life that shot ends the game.
		Play.Frames(120);
		Play.EnemyShot(new Vector3(-200, 0, 0));
		Play.Frames(3);
		Assert.True(player.GetDeadFlag());
		Assert.True(Scenes.GameOverMenu.gameObject.activeSelf);
	}

	[Fact]
	public void TouchingAnEnemyCostsALifeButAnItemDoesNot()
	{
		Play.Stage();
		Play.Spawn("ItemScore", -200, 0);
		Play.Frames(2);
		Assert.Equal(GameManager.StartPlayerLife, Scenes.Player.life);
		Enemy("Enemy13", -200, 0);
		Play.Frames(2);
		Assert.Equal(2, Scenes.Player.life);
	}

	[Fact]
	public void StartPausesEveryObjectAndResumesAfterTheCooldown()
	{
		Play.Stage();
		Play.Frames(25);
		Play.Press("enter");
		Assert.True(Scenes.PauseMenu.gameObject.activeSelf);
		Assert.False(Scenes.Player.enabled);
		Vector3 pos = Scenes.Player.transform.localPosition;
		// Holding up while paused does not move the player.
		Play.Frames(5, "upArrow");
		Assert.Equal(pos, Scenes.Player.transform.localPosition);

		Play.Frames(10);
		// After the wait, enter resumes the game. Another enter right after does not pause again.
		Play.Press("enter");
		Assert.False(Scenes.PauseMenu.gameObject.activeSelf);
		Assert.True(Scenes.Player.enabled);
		Play.Press("enter");
		Assert.False(Scenes.PauseMenu.gameObject.activeSelf);
	}

	[Fact]
	public void GameOverContinueRevivesAndTitleGoesToTheBoard()
	{
		Play.Stage();
		GameManager.GameScore = 500;
		Scenes.Player.life = 1;
		Play.EnemyShot(new Vector3(-200, 0, 0));
		Play.Until(() => Scenes.GameOverMenu.gameObject.activeSelf, 5);
		// Gives the game over menu 12 frames to open before z is pressed.
		Play.Frames(12);
		// Continue brings the player back with the starting lives and a score of 0, and sets
		// ContinueFlag.
		Play.Press("z");
		Assert.False(Scenes.GameOverMenu.gameObject.activeSelf);
		Assert.False(Scenes.Player.GetDeadFlag());
		Assert.Equal(GameManager.StartPlayerLife, Scenes.Player.life);
		Assert.Equal(0, GameManager.GameScore);
		Assert.True(GameManager.ContinueFlag);

		Scenes.Player.life = 1;
		Play.Frames(120);
		Play.EnemyShot(new Vector3(-200, 0, 0));
		Play.Until(() => Scenes.GameOverMenu.gameObject.activeSelf, 5);
		Play.Frames(12);
		// The second row leads to the Title, with the board set to show this run's score.
		Play.Press("downArrow");
		Play.Press("z");
		Play.Until(() => Scenes.Title, 60);
		Assert.True(ScoreBoardMenu.NowScoreDispFlag);
	}
}
