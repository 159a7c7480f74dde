using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Unity's part for the scenes the game loads: each is built from the game's own classes when it
/// loads, wired as their fields expect. The objects the tests reach for are kept here.
/// </summary>
public static partial class Scenes
{
	public static AudioSource[] BgmSources;
	public static TitleManager Title;
	public static MenuManager MainMenu;
	public static ScoreBoardMenu ScoreBoard;
	public static StoryManager Story;

	/// <summary>Starts the game on the Title scene, with its saved data in dataFolder.</summary>
	public static void Start(string dataFolder)
	{
		SceneManager.sceneLoaded -= Load;
		SceneManager.sceneLoaded += Load;
		StandIn.Start("Title", dataFolder);
	}

	static void Load(Scene scene, LoadSceneMode mode)
	{
		Common();
		switch (scene.name) {
			case "Title": BuildTitle(); break;
			case "Story": BuildStory(); break;
			case "Game": BuildGame(); break;
		}
		Finish();
	}

	static void Common()
	{
		Obj(GameManager.CameraName).AddComponent<Camera>();

		GameObject fade = Obj("Fade");
		Add<Fade>(fade, "sprite", Renderer(fade, 640, 480, 1000));

		GameObject bgm = Obj("BgmManager");
		var intro = bgm.AddComponent<AudioSource>();
		var loop = bgm.AddComponent<AudioSource>();
		loop.loop = true;
		BgmSources = new[] { intro, loop };
		Add<BgmManager>(bgm, "SourceIntro", intro, "SourceLoop", loop, "ClipList",
			Enumerable.Range(0, (int)BgmManager.BgmType.Max).Select(i => new BgmManager.LoopClip {
				intro = Clip((BgmManager.BgmType)i + " intro", 2), loop = Clip((BgmManager.BgmType)i + " loop", 60),
			}));

		GameObject se = Obj("SeManager");
		Add<SeManager>(se, "Source", se.AddComponent<AudioSource>(), "ClipList",
			Enumerable.Range(0, (int)SeManager.SeType.Max).Select(i => Clip(((SeManager.SeType)i).ToString(), 0.5f)));

		// Kept across scenes by its own Awake.
		if (!Object.FindObjectOfType(typeof(ScreenShot))) Obj("ScreenShot").AddComponent<ScreenShot>();
	}

	static void BuildTitle()
	{
		GameObject prefabs = Obj("Prefabs", active: false);
		GameObject streak = Obj("TitleBackEffect", prefabs.transform);
		Renderer(streak, 2, 8);
		var effect = streak.AddComponent<TitleBackEffect>();

		GameObject logo = Obj("TitleLogo", null, 60, 120);
		Renderer(logo, 320, 64);
		GameObject tachie = Obj("Tachie", null, 200, -40);
		Renderer(tachie, 160, 320);

		GameObject board = Obj("ScoreBoardMenu", null, -240, 140, false);
		ScoreBoard = Add<ScoreBoardMenu>(board,
			"fontList", Enumerable.Range(0, SaveData.ScoreNum).Select(i => Text("Row" + i, board.transform, 0, 0, "")),
			"nowScoreObj", Text("NowScore", board.transform, 0, -380, "", active: false),
			"difficultText", Text("Difficult", board.transform, 0, 40, ""));

		GameObject start = Obj("GameStartMenu", null, -80, -40, false);
		var gameStart = Add<GameStartMenu>(start, "fontList", Rows(start, "START", "LIFE", "DIFFICULT", "BACK"));

		GameObject challenge = Obj("ChallengeMenu", null, -80, 160, false);
		var challengeMenu = Add<ChallengeMenu>(challenge, "baseFont", Text("Row", challenge.transform, 0, 0, "", active: false));

		GameObject main = Obj("MainMenu", null, -80, -60);
		MainMenu = Add<MenuManager>(main, "fontList", Rows(main, "GAME START", "CHALLENGE", "SCORE"),
			"nextMenuList", new MenuManager[] { gameStart, challengeMenu, ScoreBoard });

		Title = Add<TitleManager>(Obj("TitleManager"), "effect", effect, "titleLogo", logo, "mainMenu", MainMenu,
			"anyKeyFont", Text("AnyKey", null, 0, -120, "PUSH ANY KEY", true, false), "tachie", tachie,
			"verText", Text("Version", null, 180, -220, ""), "scoreBoardMenu", ScoreBoard);
	}

	/// <summary>Menu rows, 32 apart downward.</summary>
	static List<AsciiFontManager> Rows(GameObject menu, params string[] texts) =>
		texts.Select((t, i) => Text("Row" + i, menu.transform, 0, -32 * i, t)).ToList();

	static readonly BgmManager.BgmType[] StoryBgm = {
		BgmManager.BgmType.Prologue, BgmManager.BgmType.Story01, BgmManager.BgmType.Story01, BgmManager.BgmType.Story02,
		BgmManager.BgmType.Story02, BgmManager.BgmType.Story03, BgmManager.BgmType.Ending, BgmManager.BgmType.Ending,
		BgmManager.BgmType.Story03, BgmManager.BgmType.Ending,
	};

	static void BuildStory()
	{
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		var scaler = canvas.AddComponent<CanvasScaler>();
		GameObject message = Obj("Message", canvas.transform, -280, -160);
		GameObject speaker = Obj("Speaker", canvas.transform, -280, -120);
		GameObject bg = Obj("Bg");
		GameObject cg = Obj("Cg", null, 0, 0, false);

		var speakers = new List<StoryManager.SpeakerData> {
			new StoryManager.SpeakerData { name = new List<string> { "PILOT" }, outlineColor = new Color(0, 0, 1, 1) },
			new StoryManager.SpeakerData { name = new List<string> { "OPERATOR", "OPERATOR" }, outlineColor = new Color(1, 0, 0, 1) },
		};
		var stories = Enumerable.Range(0, StoryManager.StoryMax).Select(id => {
			var data = ScriptableObject.CreateInstance<StoryData>();
			Set(data, "bgList", new[] { Sprite(640, 480), Sprite(640, 320) },
				"pageDataList", new[] {
					new StoryData.PageData { bgNum = 0, speakerId = 0, textList = new List<string> { "Story " + id + "." } },
					new StoryData.PageData { bgNum = 1, speakerId = 1, textList = new List<string> { "Go on." } },
				},
				"moveDataList", new[] { new StoryData.MoveData { pageId = 0, move = new Vector3(0, -32, 0), frame = 60 } },
				"spriteObjDataList", new[] { new StoryData.SpriteObjData { pageId = 1, sprite = Sprite(128, 128), pos = new Vector3(160, 0, 0) } },
				"bgmDataList", new[] { new StoryData.BgmData { pageId = 0, bgmType = StoryBgm[id] } });
			return data;
		});

		Story = Add<StoryManager>(Obj("StoryManager"), "font", message.AddComponent<Text>(), "nameText", speaker.AddComponent<Text>(),
			"textOutline", message.AddComponent<Outline>(), "nameTextOutline", speaker.AddComponent<Outline>(),
			"spriteObjBase", Renderer(cg, 128, 128), "bgSprite", Renderer(bg, 640, 480, -10), "cs", scaler,
			"speakerDataList", speakers, "storyDayaList", stories);
	}
}
