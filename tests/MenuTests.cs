/*
 * Tests of the Title and Game menus, driven by key presses. Play.Press holds a key for one frame
 * and lets go for one, so every step costs two frames. Menus.OpenMain brings the main menu up with
 * its opening finished, and Wait lets 12 frames pass after a menu opens, before the next input.
 * Rows reads a menu's private fontList: the cursor shows as the white row among grey ones, and
 * settings show in the row texts. Tests that depend on progress write SaveData fields before
 * opening a menu, then check GameManager and SaveData statics once the scene has changed.
 */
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
		// One press of down moves the cursor from row 0 to row 1.
		Assert.Equal(Color.white, rows[1].fontColor);
		Assert.Equal(Color.gray, rows[0].fontColor);
		Play.Press("upArrow");
		// Two presses of up from row 1 pass row 0 and wrap to row 2.
		Play.Press("upArrow");
		Play.Frames(1);
		Assert.Equal(Color.white, rows[2].fontColor);
		// Back on row 0, so z opens GAME START.
		Play.Press("downArrow");

		Play.Press("z");
		var start = Object.FindObjectOfType(typeof(GameStartMenu)) as GameStartMenu;
		Assert.NotNull(start);
		Assert.False(Scenes.MainMenu.gameObject.activeSelf);
		Wait();
		// x leaves GAME START: it is switched off and the main menu comes back.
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
		// Six presses of left reach the lowest life count. Two presses of right then add two
		// lives, shown as 5 with the 20% cut and kept as AddPlayerLife 2.
		for (int i = 0; i < 6; i++) Play.Press("leftArrow");
		Play.Press("rightArrow");
		Play.Press("rightArrow");
		Assert.Equal("LIFE 5 (SCORE -20%)", Menus.Rows(start)[1].text);
		Play.Press("downArrow");
		// Difficulty is moved only if it shows NORMAL, so the row ends on HARD from either start.
		if (Menus.Rows(start)[2].text.EndsWith("NORMAL")) Play.Press("rightArrow");
		Assert.Equal("DIFFICULT HARD", Menus.Rows(start)[2].text);
		Play.Press("upArrow");
		// Two presses of up return to row 0, the start row.
		Play.Press("upArrow");
		Play.Press("z");

		Play.Until(() => Object.FindObjectOfType(typeof(StoryManager)), 60);
		Assert.Equal(2, GameManager.AddPlayerLife);
		Assert.Equal(1, GameManager.Difficult);
		Assert.Equal(0, GameManager.StageNum);
	}

	[Fact]
	public void LockedChallengesAreSkippedAndAnOpenOneStartsItsScript()
	{
		Menus.OpenMain();
		// Clearing stage 6 on difficulty 0 opens the first two challenges, as the comment below
		// says.
		SaveData.data.scoreDifficult[0].clearStageNum = 6;
		Play.Press("downArrow");
		Play.Press("z");
		var menu = (ChallengeMenu)Object.FindObjectOfType(typeof(ChallengeMenu));
		Wait();
		// One row per challenge, plus BACK.
		Assert.Equal(ChallengeMenu.ChallengeMax + 1, Menus.Rows(menu).Count);
		Play.Press("downArrow");
		Play.Press("downArrow");
		Play.Frames(1);
		// Challenges 3 to 10 are locked, so the cursor goes from 2 on to BACK.
		Assert.Equal(Color.white, Menus.Rows(menu)[ChallengeMenu.ChallengeMax].fontColor);
		// Up from BACK lands on the second challenge, which is ChallengeNum 1.
		Play.Press("upArrow");
		Play.Press("z");

		Play.Until(() => Scenes.Game, 60);
		Assert.True(GameManager.ChallengeFlag);
		Assert.Equal(1, GameManager.ChallengeNum);
		// A challenge starts with a single life.
		Assert.Equal(1, GameManager.PlayerLife);
	}

	[Fact]
	public void AClearedChallengeKeepsItsBestScoreAndOpensTheNextOnce()
	{
		// Challenge 0 is played on stage 6 with the player's collider off, so it is cleared
		// without dying.
		Play.Stage(6, true, 0);
		SaveData.data.scoreDifficult[0].clearStageNum = 5;
		Scenes.Player.SetColliderEnable(false);
		Play.Until(() => Scenes.Game.GameClear, 1500);
		// The score set after the clear is the one recorded.
		GameManager.GameScore = 4321;
		Play.Until(() => Scenes.Title, 600);
		Play.Frames(2);
		Assert.Equal(4321, SaveData.data.challengeScoreArray[0]);
		// A challenge score gets no place on the board, so the rank is -1.
		Assert.Equal(-1, Scenes.Title.ScoreRank);
		// Clearing the challenge raises the stored clear stage from 5 to 6.
		Assert.Equal(6, SaveData.data.scoreDifficult[0].clearStageNum);

		// Holding z passes the title until the main menu shows.
		Play.Until(() => Scenes.MainMenu.gameObject.activeSelf, 200, "z");
		Play.Until(() => !Fade.Instance.IsChangeScene() && Scenes.MainMenu.AnimeEnd(), 100);
		Play.Press("downArrow");
		Play.Press("z");
		var menu = (ChallengeMenu)Object.FindObjectOfType(typeof(ChallengeMenu));
		Wait();
		// Only the next challenge has opened: the first two are open and the third is still
		// locked.
		Assert.Equal(new[] { false, false, true }, Menus.Field<System.Collections.Generic.List<bool>>(menu, "notOpenList").Take(3));
	}

	[Fact]
	public void TheTenthChallengeHasItsOwnMusicAndItsStoryOnce()
	{
		Play.Stage(6, true, 9);
		// The tenth challenge, number 9, plays the Boss01 intro.
		Assert.Equal("Boss01 intro", Scenes.BgmSources[0].clip.name);
		Scenes.Player.SetColliderEnable(false);
		Play.Until(() => Scenes.Story, 1500);
		Play.Frames(1);
		Assert.Equal(9, StoryManager.StoryId);
		Assert.True(SaveData.data.storyOpenArray[9]);
		// The clear also sets the Steam stat challengeClear to 1.
		Assert.True(Steamworks.SteamUserStats.GetStat("challengeClear", out int stat) && stat == 1);

		// The same challenge is played again, and this time it ends at the Title instead of the
		// story.
		GameManager.SetStaticData(6, 9, false, true);
		Play.Load("Game");
		Scenes.Player.SetColliderEnable(false);
		Play.Until(() => Scenes.Title, 1500);
	}

	[Fact]
	public void ARankedScoreTakesANameThatIsSaved()
	{
		string data = Play.Start();
		Play.Frames(1);
		GameManager.SetStaticData(2);
		GameManager.GameScore = 5000;
		// With this flag set, the Title shows the board with the player's score.
		ScoreBoardMenu.NowScoreDispFlag = true;
		Play.Load("Title");
		Play.Frames(1);
		Assert.True(Scenes.ScoreBoard.gameObject.activeSelf);
		Assert.Equal(0, Scenes.Title.ScoreRank);
		// The score is padded to eight digits.
		Assert.Equal("YOUR SCORE   00005000", Menus.Field<AsciiFontManager>(Scenes.ScoreBoard, "nowScoreObj").text);

		// The chosen letter carries from place to place, and x steps back one place. Right and z
		// twice give B and B, then x, right and z twice give C and C: BCC.
		Play.Press("rightArrow");
		Play.Press("z");
		Play.Press("z");
		Play.Press("x");
		Play.Press("rightArrow");
		Play.Press("z");
		Play.Press("z");
		Assert.Equal("BCC", SaveData.data.scoreDifficult[0].scoreArray[0].name);
		Assert.Equal(2, SaveData.data.scoreDifficult[0].scoreArray[0].stageNum);
		Assert.StartsWith("No. 1  BCC   3", Menus.Rows(Scenes.ScoreBoard)[0].text);

		// A restart on the same folder loads the saved name.
		Play.Start(data);
		Assert.Equal("BCC", SaveData.data.scoreDifficult[0].scoreArray[0].name);
	}

	[Fact]
	public void TheBoardShowsEachDifficultyWithRowsGrowingIn()
	{
		Menus.OpenMain();
		SaveData.data.scoreDifficult[1].scoreArray[0].score = 777;
		Play.Press("downArrow");
		Play.Press("downArrow");
		Play.Press("z");
		Assert.True(Scenes.ScoreBoard.gameObject.activeSelf);
		// Rows start flat, at scale y 0, and reach full height within the Wait.
		Assert.Equal(0, Menus.Rows(Scenes.ScoreBoard)[0].transform.localScale.y, 2);
		Wait();
		Assert.Equal(1, Menus.Rows(Scenes.ScoreBoard)[0].transform.localScale.y, 2);
		// Right switches the board to difficulty 1, HARD, whose top row holds the 777 written
		// above.
		Play.Press("rightArrow");
		Assert.Equal("HARD", Menus.Field<AsciiFontManager>(Scenes.ScoreBoard, "difficultText").text);
		Assert.EndsWith("00000777", Menus.Rows(Scenes.ScoreBoard)[0].text);
		Wait();
		Play.Press("x");
		Assert.True(Scenes.MainMenu.gameObject.activeSelf);
	}

	[Fact]
	public void TheTutorialShowsALessonsPagesAndGoesBackToTheTitle()
	{
		Play.Start();
		// The fifth flag starts the Game scene as the tutorial.
		GameManager.SetStaticData(0, 0, false, false, true);
		Play.Load("Game");
		Play.Until(() => !Fade.Instance.IsChangeScene(), 70);
		var menu = (TutorialMenu)Object.FindObjectOfType(typeof(TutorialMenu));
		Assert.True(menu);
		// The player is switched off while the tutorial menu shows.
		Assert.False(Scenes.Player.enabled);

		// z starts a lesson, which switches the menu off and the player on. Each further z turns a
		// page.
		Play.Press("z");
		var manager = (TutorialManager)Object.FindObjectOfType(typeof(TutorialManager));
		var message = Menus.Field<UnityEngine.UI.Text>(manager, "message");
		Assert.Equal("Move with the arrow keys.", message.text);
		Assert.False(menu.gameObject.activeSelf);
		Assert.True(Scenes.Player.enabled);
		Play.Press("z");
		Assert.Equal("Hold X near items to charge.", message.text);
		Assert.True(GameObject.Find("Arrow"));
		Play.Frames(2);
		// The charge lesson puts score items out.
		Assert.NotEmpty(Scenes.Game.EnemyParent.GetComponentsInChildren<ItemScore>(false));
		Play.Press("z");
		Play.Press("z");
		// After its last page, the lesson hides its message box.
		Assert.False(Menus.Field<GameObject>(manager, "messageBox").activeSelf);

		Play.Frames(20);
		// Enter brings the tutorial menu back.
		Play.Press("enter");
		Assert.True(menu.gameObject.activeSelf);
		Wait();
		Play.Press("upArrow");
		Play.Press("z");
		Play.Until(() => Scenes.Title, 60);
	}
}
