/*
 * Drives the title, story and sound managers frame by frame through the Play helpers, then reads
 * scene objects, save data and audio sources, often through private fields fetched with
 * Menus.Field. Run settings, save data and volume are static, so each test sets them before
 * loading a scene and restores any that would leak into later tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
	/// <summary>
	/// Gives the clip name of the first playing source, or null once every source has stopped; the
	/// fade-out check depends on that null.
	/// </summary>
	static string BgmClip() => Scenes.BgmSources.Where(s => s.isPlaying).Select(s => s.clip.name).FirstOrDefault();

	[Fact]
	public void TheFirstTitleWidensTheLogoThenAKeyShowsTheMenu()
	{
		// Forces the private static first-run flag on because it is shared across tests, and only
		// a first run starts the logo at zero x scale.
		typeof(TitleManager).GetField("FirstRun", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, true);
		Play.Start();
		Play.Frames(1);
		var logo = Menus.Field<GameObject>(Scenes.Title, "titleLogo");
		var tachie = Menus.Field<GameObject>(Scenes.Title, "tachie");
		var anyKey = Menus.Field<AsciiFontManager>(Scenes.Title, "anyKeyFont");
		Assert.Equal(0, logo.transform.localScale.x);
		Assert.Equal(408, tachie.transform.localPosition.x);
		Assert.False(Scenes.MainMenu.gameObject.activeSelf);
		Assert.Equal("VER.1.0", Menus.Field<AsciiFontManager>(Scenes.Title, "verText").text);
		Assert.NotEmpty(Scenes.Title.gameObject.GetComponentsInChildren<TitleBackEffect>(false));

		Play.Until(() => anyKey.gameObject.activeSelf, 130);
		Assert.Equal(1, logo.transform.localScale.x);
		Assert.Equal("Title intro", BgmClip());
		Play.Until(() => anyKey.fontColor.g == 0, 240);

		// One frame with x held opens the main menu and hides the prompt; 40 frames later the logo
		// and the portrait have slid to -60 and 200, compared to one decimal place.
		Play.Frames(1, "x");
		Assert.True(Scenes.MainMenu.gameObject.activeSelf);
		Assert.False(anyKey.gameObject.activeSelf);
		Play.Frames(40);
		Assert.Equal(-60, logo.transform.localPosition.x, 1);
		Assert.Equal(200, tachie.transform.localPosition.x, 1);
	}

	[Fact]
	public void TheTitleRanksANormalGameAndKeepsChallengeAndPracticeBests()
	{
		Play.Start();
		Play.Frames(1);
		GameManager.SetStaticData(1);
		GameManager.GameScore = 300;
		Play.Load("Title");
		Assert.Equal(0, Scenes.Title.ScoreRank);
		Assert.Equal(300, SaveData.data.scoreDifficult[0].scoreArray[0].score);

		// The fourth argument marks a challenge run: it gets no rank (-1), and its score goes to
		// challengeScoreArray at the index given as the second argument, 4.
		GameManager.SetStaticData(6, 4, false, true);
		GameManager.GameScore = 200;
		Play.Load("Title");
		Assert.Equal(-1, Scenes.Title.ScoreRank);
		Assert.Equal(200, SaveData.data.challengeScoreArray[4]);

		// A practice run keeps its best under the stage number, 2, and leaves the normal table's
		// 300 untouched.
		GameManager.SetStaticData(2, 0, true);
		GameManager.GameScore = 100;
		Play.Load("Title");
		Assert.Equal(100, SaveData.data.practiceScoreArray[2]);
		Assert.Equal(300, SaveData.data.scoreDifficult[0].scoreArray[0].score);
	}

	[Fact]
	public void AStoryTypesItsPagesThenGoesOnToTheStage()
	{
		Play.Start();
		Play.Frames(1);
		GameManager.SetStaticData(1, 0, false, false, false, false, 1);
		Play.Load("Story");
		var text = Menus.Field<Text>(Scenes.Story, "font");
		var bg = Menus.Field<SpriteRenderer>(Scenes.Story, "bgSprite");
		Assert.True(SaveData.data.storyOpenArray[1]);
		Assert.Equal("PILOT", Menus.Field<Text>(Scenes.Story, "nameText").text);
		Assert.Equal("Story01 intro", BgmClip());
		Play.Frames(70);
		Assert.Equal("Sto", text.text.Substring(0, 3));
		Assert.True(bg.transform.localPosition.y < 176);

		// The first press finishes typing the page at once; the second turns to the operator's
		// page, with a red outline and the CG placed at x 160.
		Play.Press("z");
		Assert.Equal("Story 1.", text.text);
		Play.Press("z");
		Assert.Equal("OPERATOR", Menus.Field<Text>(Scenes.Story, "nameText").text);
		Assert.Equal(new Color(1, 0, 0, 1), Menus.Field<Outline>(Scenes.Story, "textOutline").effectColor);
		Assert.Equal(160, Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name.StartsWith("Cg")).transform.localPosition.x);
		Play.Until(() => text.text == "Go on.", 60);
		Play.Frames(6);
		Play.Press("z");
		Play.Until(() => Scenes.Game, 60);
	}

	[Theory]
	[InlineData(false, false, 3, "Game")]
	[InlineData(true, false, 3, "Title")]
	[InlineData(false, true, 6, "Title")]
	[InlineData(false, false, 6, "Credit")]
	public void StartSkipsTheStoryToWhereTheRunGoes(bool challenge, bool continued, int stage, string scene)
	{
		Play.Start();
		Play.Frames(1);
		// Enter skips the story, and the destination depends on the run: stage 3 goes on to the
		// game, a challenge run or a continued stage-6 run returns to the title, and an
		// uncontinued stage 6 goes to the credits.
		GameManager.SetStaticData(stage, 0, false, challenge, false, false, 2);
		GameManager.ContinueFlag = continued;
		Play.Load("Story");
		// The key is pressed only after the fade-in ends; the handler keeps the last loaded name
		// and is removed afterwards because sceneLoaded is a static event.
		Play.Until(() => !Fade.Instance.IsChangeScene(), 70);
		string loaded = null;
		UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> seen = (s, m) => loaded = s.name;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += seen;
		Play.Press("enter");
		Play.Frames(40);
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= seen;
		Assert.Equal(scene, loaded);
	}

	[Fact]
	public void BgmPlaysItsIntroThenItsLoopAndFadesOut()
	{
		Play.Start();
		Play.Frames(1);
		SaveData.bgmVolume = 50;
		try {
			BgmManager.Instance.Play(BgmManager.BgmType.Stage02);
			Play.Frames(1);
			Assert.Equal("Stage02 intro", BgmClip());
			Assert.Equal(0.5f, Scenes.BgmSources[0].volume);
			Play.Frames(120);
			Assert.Equal("Stage02 loop", BgmClip());
			// Halfway through a 60-frame fade the loop source is near 0.25, half of 0.5; after 61
			// frames nothing plays.
			BgmManager.Instance.SetFadeout(60);
			Play.Frames(30);
			Assert.InRange(Scenes.BgmSources[1].volume, 0.2f, 0.3f);
			Play.Frames(31);
			Assert.Null(BgmClip());
		} finally {
			SaveData.bgmVolume = 100;
		}
	}

	[Fact]
	public void EachSoundPlaysAtMostOnceAFrame()
	{
		Play.Start();
		Play.Frames(1);
		var counts = Menus.Field<int[]>(SeManager.Instance, "sePlayCountArray");
		// A second Shot01 in the same frame leaves its count at 1, and the next frame resets the
		// counts to 0.
		SeManager.Instance.Play(SeManager.SeType.Shot01);
		SeManager.Instance.Play(SeManager.SeType.Shot01);
		SeManager.Instance.Play(SeManager.SeType.Cursor01);
		Assert.Equal(1, counts[(int)SeManager.SeType.Shot01]);
		Assert.Equal(1, counts[(int)SeManager.SeType.Cursor01]);
		Play.Frames(1);
		Assert.Equal(0, counts[(int)SeManager.SeType.Shot01]);
	}
}
