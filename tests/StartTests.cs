/*
 * Checks start-up, Steam stat reporting, the screenshot key and scene fading, most of them after a
 * fresh Play.Start.
 */
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUpLoadsTheSaveAndSetsTheScreenUp()
	{
		// Play.Start returns the data folder; the test saves a flag, clears SaveData and starts
		// again with that folder, which shows the save is read back.
		string data = Play.Start();
		SaveData.data.nonContinueClear = true;
		SaveData.Save();
		SaveData.data = new SaveData();

		Play.Start(data);

		Assert.True(SaveData.data.nonContinueClear);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.False(Cursor.visible);
		Assert.False(SteamManager.Initialized);
		Assert.True(StandIn.RunFrame());
	}

	[Fact]
	public void AStatReachesSteamOncePerType()
	{
		// The second value for the same type is not sent, so the stat stays 3.
		AchieveManager.SetStat(AchieveManager.AchievementType.Combo200, 3);
		AchieveManager.SetStat(AchieveManager.AchievementType.Combo200, 5);

		Assert.True(SteamUserStats.GetStat("combo200", out int value));
		Assert.Equal(3, value);
	}

	[Fact]
	public void QSavesAScreenshot()
	{
		string data = Play.Start();
		Play.Press("q");

		string[] shots = Directory.GetFiles(Path.Combine(data, "screenshot"), "km*.png");
		Assert.Single(shots);
		// The file's first four bytes must be the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shots[0]).Take(4));
	}

	[Fact]
	public void FadeInThenOutToTheSceneAskedFirst()
	{
		Play.Start();
		Assert.True(Fade.Instance.IsChangeScene());
		Play.Until(() => !Fade.Instance.IsChangeScene(), 70);

		// Of two requests, the first wins: the handler records only the first load, nothing loads
		// within 20 frames, and Credit has loaded by 40.
		Fade.Instance.SetScene("Credit", 30, 3);
		Fade.Instance.SetScene("Story", 30, 3);
		string loaded = null;
		UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> seen = (s, m) => loaded ??= s.name;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += seen;
		Play.Frames(20);
		Assert.Null(loaded);
		Play.Frames(20);
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= seen;
		Assert.Equal("Credit", loaded);
	}
}
