using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Wait() => Play.Frames(12);

	[Fact]
	public void MainMenuMovesTheCursorAndOpensGameStartThatBombLeaves()
	{
		Menus.OpenMain();
		Play.Press("downArrow");
		Play.Frames(1);
		var rows = Menus.Rows(Scenes.MainMenu);
		Assert.Equal(Color.white, rows[1].fontColor);
		Assert.Equal(Color.gray, rows[0].fontColor);
		Play.Press("upArrow");
		Play.Press("upArrow");
		Play.Frames(1);
		Assert.Equal(Color.white, rows[2].fontColor);
		Play.Press("downArrow");

		Play.Press("z");
		var start = Object.FindObjectOfType(typeof(GameStartMenu)) as GameStartMenu;
		Assert.NotNull(start);
		Assert.False(Scenes.MainMenu.gameObject.activeSelf);
		Wait();
		Play.Press("x");
		Assert.True(Scenes.MainMenu.gameObject.activeSelf);
		Assert.False(start.gameObject.activeSelf);
	}

	[Fact]
	public void GameStartSetsLivesAndDifficultyAndGoesToTheStory()
	{
		Menus.OpenMain();
		Play.Press("z");
		var start = (GameStartMenu)Object.FindObjectOfType(typeof(GameStartMenu));
		Wait();
		Play.Press("downArrow");
		for (int i = 0; i < 6; i++) Play.Press("leftArrow");
		Play.Press("rightArrow");
		Play.Press("rightArrow");
		Assert.Equal("LIFE 5 (SCORE -20%)", Menus.Rows(start)[1].text);
		Play.Press("downArrow");
		if (Menus.Rows(start)[2].text.EndsWith("NORMAL")) Play.Press("rightArrow");
		Assert.Equal("DIFFICULT HARD", Menus.Rows(start)[2].text);
		Play.Press("upArrow");
		Play.Press("upArrow");
		Play.Press("z");

		Play.Until(() => Object.FindObjectOfType(typeof(StoryManager)), 60);
		Assert.Equal(2, GameManager.AddPlayerLife);
		Assert.Equal(1, GameManager.Difficult);
		Assert.Equal(0, GameManager.StageNum);
	}
}
