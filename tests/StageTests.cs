/*
 * Plays stages through the Play helpers, holding z to fire, and checks the game scene, save data,
 * Steam stats and the story that follows. Several tests first set statics such as difficulty, bomb
 * stock or the continue flag, then force GameClear on, so the ending runs with those values. The
 * last test replays an input block taken from the README and compares the logged scene order.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void TheFirstStagePlaysThroughItsBossToTheNextStory()
	{
		Play.Stage();
		// z is held on every frame while waiting; the banner text carries a leading space.
		Play.Until(() => GameObject.Find("StageStart"), 100, "z");
		Play.Frames(1, "z");
		Assert.Equal(" STAGE 1", GameObject.Find("StageStart").GetComponentsInChildren<AsciiFontManager>(false)[0].text);
		Play.Until(() => Scenes.Game.EnemyParent.GetComponentsInChildren<Enemy13>(false).Length > 0, 100, "z");
		Play.Until(() => GameManager.GameScore > 0, 300, "z");
		int score = GameManager.GameScore;
		Play.Frames(1, "z");
		// The score display pads to eight digits, so a score of 1200 shows as 00001200.
		Assert.Equal(score.ToString("D8"), Menus.Field<AsciiFontManager>(Scenes.Game, "textScore").text);
		Play.Until(() => Object.FindObjectOfType(typeof(Boss04)), 600, "z");
		Assert.Equal("Boss01 intro", Scenes.BgmSources[0].clip.name);
		Play.Until(() => GameObject.Find("StageClear"), 600, "z");
		Play.Until(() => Object.FindObjectOfType(typeof(StoryManager)), 400);
		// After stage 1 is cleared, story 1 follows and the player's remaining life is copied into
		// GameManager.PlayerLife.
		Assert.Equal(1, GameManager.StageNum);
		Assert.Equal(1, StoryManager.StoryId);
		Assert.Equal(Scenes.Player.life, GameManager.PlayerLife);
	}

	[Fact]
	public void ABossDefeatWithABombStockedPaysTheBonus()
	{
		Play.Stage(2);
		// Normal progress is set to 5 before a hard run (Difficult 1) of stage index 2 is cleared
		// with a bomb in stock.
		SaveData.data.scoreDifficult[0].clearStageNum = 5;
		GameManager.Difficult = 1;
		Scenes.Charger.bombStock = true;
		Scenes.Game.GameClear = true;
		Play.Frames(240);
		Assert.Equal(GameManager.BombStockBonus, GameManager.GameScore);
		Assert.Equal("BONUS 200000", GameObject.Find("Bonus").GetComponent<AsciiFontManager>().text);
		// A first hard clear of stage 3 keeps normal's further progress.
		Play.Until(() => SaveData.data.scoreDifficult[1].clearStageNum == 2, 300);
		Assert.Equal(5, SaveData.data.scoreDifficult[0].clearStageNum);
	}

	[Fact]
	public void TheLastStageWithoutContinuesScrollsAwayToTheEnding()
	{
		Play.Stage(5);
		// With the collider off, nothing can hit the player during the ending; two frames after
		// the clear the bonus is paid and input stops.
		Scenes.Player.SetColliderEnable(false);
		Scenes.Charger.bombStock = true;
		Scenes.Game.GameClear = true;
		Play.Frames(2);
		Assert.Equal(GameManager.BombStockBonus, GameManager.GameScore);
		Assert.False(InputController.UpdateFlag);
		var camera = GameObject.Find(GameManager.CameraName);
		// The camera reaches at least x 640 before the player's exit object appears; a run without
		// continues then leads to story 7 and sets both the save flag and the Steam stat.
		Play.Until(() => GameObject.Find("PlayerEnd"), 400);
		Assert.True(camera.transform.localPosition.x >= 640);
		Play.Until(() => Object.FindObjectOfType(typeof(StoryManager)), 400);
		Assert.Equal(7, StoryManager.StoryId);
		Assert.True(SaveData.data.nonContinueClear);
		Assert.True(ScoreBoardMenu.NowScoreDispFlag);
		Assert.True(SteamUserStats.GetStat("normalNoContinueClear", out int stat) && stat == 1);
	}

	[Fact]
	public void TheLastStageWithContinuesShowsOnlyTheBanner()
	{
		Play.Stage(5);
		GameManager.ContinueFlag = true;
		Scenes.Player.SetColliderEnable(false);
		Scenes.Game.GameClear = true;
		Play.Frames(2);
		// With continues used, only the clear banner shows, and story 6 follows instead of 7.
		Assert.True(GameObject.Find("StageClear"));
		Assert.Null(GameObject.Find("NonContinue"));
		Play.Until(() => Object.FindObjectOfType(typeof(StoryManager)), 500);
		Assert.Equal(6, StoryManager.StoryId);
	}

	[Fact]
	public void BackgroundsScrollFasterTileAndBringCloudsThatGo()
	{
		Play.Stage();
		var bg = (BgManager)Object.FindObjectOfType(typeof(BgManager));
		var tiles = bg.gameObject.GetComponentsInChildren<SpriteRenderer>(false).Where(r => r.name.StartsWith("Sprite")).ToArray();
		// Four tiles scroll right at rate 1 and clouds appear; after 400 frames the rate is 2, and
		// fewer than 10 scroll objects exist at once.
		Assert.Equal(4, tiles.Length);
		Assert.Equal(1, bg.scrollRate.x);
		float first = tiles[0].transform.localPosition.x;
		Play.Frames(200);
		Assert.True(tiles[0].transform.localPosition.x > first);
		Assert.NotEmpty(bg.gameObject.GetComponentsInChildren<ScrollObject>(false));
		Play.Frames(200);
		Assert.Equal(2, bg.scrollRate.x);
		Assert.True(Object.FindObjectsOfType<ScrollObject>().Length < 10);
		// A piece placed at a depth keeps it while it scrolls.
		ScrollObject cloud = bg.gameObject.GetComponentsInChildren<ScrollObject>(false)[0];
		cloud.transform.localPosition += Vector3.forward * 5;
		Play.Frames(2);
		Assert.Equal(5, cloud.transform.localPosition.z);

		Play.Stage(5);
		// The stage-6 tilemap moves toward smaller x and keeps the z given to it.
		var tilemap = (Stage06Tilemap)Object.FindObjectOfType(typeof(Stage06Tilemap));
		tilemap.transform.localPosition += Vector3.forward * 5;
		float x = tilemap.transform.localPosition.x;
		Play.Frames(2);
		Assert.True(tilemap.transform.localPosition.x < x);
		Assert.Equal(5, tilemap.transform.localPosition.z);
	}

	[Fact]
	public void TheExampleGoesFromTheTitleThroughTheFirstStageToTheNextStory()
	{
		string readme = System.IO.File.ReadAllText(System.IO.Path.Combine(SourceRoot(), "README.md"));
		// Takes the README code block whose text begins with a line starting 200, one input per
		// line, and runs it in a fresh temporary folder.
		string[] input = readme.Split("```").First(b => b.StartsWith("\n200")).Trim().Split('\n');
		string[] shown = Play.Example(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-example-" + System.Guid.NewGuid()), input);
		// The scene name is the third space-separated word of each log line that contains " scene
		// ".
		string[] scenes = shown.Where(l => l.Contains(" scene ")).Select(l => l.Split(' ')[2]).ToArray();
		Assert.Equal(new[] { "Title", "Story", "Game", "Story" }, scenes);
		Assert.Contains(shown, l => l.EndsWith("text StageStart:  STAGE 1"));
		Assert.Contains(shown, l => l.EndsWith("bgm Boss01 intro"));
		Assert.Contains(shown, l => l.EndsWith("text Message: Story 1."));
	}

	static string SourceRoot()
	{
		string dir = System.AppContext.BaseDirectory;
		while (!System.IO.File.Exists(System.IO.Path.Combine(dir, "README.md"))) dir = System.IO.Path.GetDirectoryName(dir);
		return dir;
	}
}
