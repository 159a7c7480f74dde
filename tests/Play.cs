using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the example does: its scenes on the stand-in engine.</summary>
static class Play
{
	/// <summary>A fresh start on the Title scene with an empty data folder; returns the folder.</summary>
	public static string Start(string dataFolder = null)
	{
		dataFolder ??= Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// The run's statics as a new process has them.
		GameManager.SetStaticData();
		Scenes.Start(dataFolder);
		return dataFolder;
	}

	public static void Frames(int count, params string[] keys)
	{
		StandIn.SetKeys(keys);
		for (int i = 0; i < count; i++) StandIn.RunFrame();
	}

	/// <summary>Holds the keys for one frame, then lets go for one.</summary>
	public static void Press(params string[] keys)
	{
		Frames(1, keys);
		Frames(1);
	}

	/// <summary>Runs frames holding the keys until the condition holds; fails after max frames.</summary>
	public static void Until(Func<bool> condition, int max = 3000, params string[] keys)
	{
		StandIn.SetKeys(keys);
		for (int i = 0; i < max && !condition(); i++) StandIn.RunFrame();
		Assert.True(condition(), "not reached in " + max + " frames, at frame " + Time.frameCount);
	}

	/// <summary>Loads a scene as the game does, and runs up to its first frame.</summary>
	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Frames(2);
	}

	/// <summary>A Game scene for a new run of the stage, once it has faded in.</summary>
	public static void Stage(int stageNum = 0, bool challenge = false, int challengeNum = 0)
	{
		Start();
		GameManager.SetStaticData(stageNum, challengeNum, false, challenge, false, false, 0);
		Load("Game");
		Until(() => !Fade.Instance.IsChangeScene(), 70);
	}

	/// <summary>A Game scene with the enemy placement editor on, so no stage starts.</summary>
	public static void Editor()
	{
		Start();
		SceneManager.LoadScene("Game");
		Frames(1);
		Scenes.Editor.gameObject.SetActive(true);
		Frames(1);
		Scenes.Player.SetColliderEnable(false);
	}

	/// <summary>A player bullet at the point, as if shot there.</summary>
	public static void Shoot(Vector3 at)
	{
		Bullet b = UnityEngine.Object.Instantiate(Scenes.Prefabs["PlayerBullet"].GetComponent<Bullet>());
		b.transform.SetParent(Scenes.Game.PlayerBulletParent.transform);
		b.transform.localPosition = at;
	}

	public static void EnemyShot(Vector3 at)
	{
		Bullet b = UnityEngine.Object.Instantiate(Scenes.EnemyBullet);
		b.transform.SetParent(Scenes.Game.EnemyBulletParent.transform);
		b.transform.localPosition = at;
	}

	/// <summary>Whether an enemy bullet that the shot point fired is out.</summary>
	public static bool Fired(GameObject shotPoint) =>
		Scenes.Game.EnemyBulletParent.GetComponentsInChildren<Bullet>(false).Any(b => b.CreaterObj == shotPoint);

	public static GameObject Spawn(string prefab, float x, float y)
	{
		GameObject g = UnityEngine.Object.Instantiate(Scenes.Prefabs[prefab]);
		g.transform.SetParent(Scenes.Game.EnemyParent.transform);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>Runs the example program with the input lines; returns what it printed.</summary>
	public static string[] Example(string dataFolder, params string[] input)
	{
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add(dataFolder);
		using Process p = Process.Start(start);
		foreach (string line in input) p.StandardInput.WriteLine(line);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}
}

static class Menus
{
	/// <summary>The title's main menu, open and taking input.</summary>
	public static void OpenMain()
	{
		Play.Start();
		Play.Frames(1);
		Play.Until(() => Scenes.MainMenu.gameObject.activeSelf, 200, "z");
		Play.Until(() => !Fade.Instance.IsChangeScene() && Scenes.MainMenu.AnimeEnd(), 100);
	}

	public static T Field<T>(object target, string name)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static |
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new System.ArgumentException(name);
	}

	public static List<AsciiFontManager> Rows(MenuManager menu) => Field<List<AsciiFontManager>>(menu, "fontList");
}
