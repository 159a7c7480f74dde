using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game on the stand-in engine. Each stdin line "FRAMES [KEY ...]" runs that many frames
/// holding those keys (Input System key names: z, x, enter, upArrow, q...). Prints a line for each
/// scene load, BGM track started and shown text changed, with its frame number.
/// Usage: Example [DATA_FOLDER] (default: ./data), where PlayerPrefs and screenshots are kept.
/// </summary>
static class Program
{
	static readonly Dictionary<object, string> shown = new Dictionary<object, string>();
	static readonly Dictionary<AudioSource, bool> playing = new Dictionary<AudioSource, bool>();

	static void Main(string[] args)
	{
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"{Time.frameCount} scene {scene.name}");
		Scenes.Start(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data"));
		Report();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || !int.TryParse(words[0], out int frames)) continue;
			StandIn.SetKeys(words.Skip(1));
			for (int i = 0; i < frames; i++) {
				if (!StandIn.RunFrame()) return;
				Report();
			}
		}
	}

	static void Report()
	{
		foreach (AudioSource source in Scenes.BgmSources.Where(s => s)) {
			bool now = source.isPlaying;
			if (now && !(playing.TryGetValue(source, out bool before) && before)) {
				Console.WriteLine($"{Time.frameCount} bgm {source.clip.name}");
			}
			playing[source] = now;
		}
		var texts = Object.FindObjectsOfType<AsciiFontManager>().Select(f => ((object)f, f.name, f.text))
			.Concat(Object.FindObjectsOfType<Text>().Select(t => ((object)t, t.name, t.text)));
		foreach (var (obj, name, text) in texts) {
			if ((shown.TryGetValue(obj, out string before) ? before : "") != text) {
				Console.WriteLine($"{Time.frameCount} text {name}: {text}");
			}
			shown[obj] = text;
		}
		foreach (object gone in shown.Keys.Where(k => !(Object)k).ToList()) shown.Remove(gone);
		foreach (AudioSource gone in playing.Keys.Where(k => !k).ToList()) playing.Remove(gone);
	}
}
