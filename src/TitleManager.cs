/*
 * Records the score of the game that just ended in save data, then runs the title screen. On the
 * first load in a session it hides the main menu and runs LogoStart, which grows the logo and then
 * shows the "press a key" text. On later loads it starts the title music at once. Each frame it
 * polls input, spawns background effects, and, while the key prompt is visible, waits for Shot,
 * Bomb or Start to reveal the menu and slide the logo and portrait left. When returning from a
 * game, it opens the score board, and ranked runs get name entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleManager : SingletonMonoBehaviour<TitleManager>
{
	// Start is called before the first frame update
	void Start()
	{
		if (!GameManager.PracticeFlag)
		{
			if (!GameManager.ChallengeFlag)
			{
				// A rank of zero or more later turns on name entry on the score board.
				ScoreRank = SaveData.ScoreRankIn(GameManager.GameScore);
			}
			else
			{
				SaveData.ChallengeHiScore(GameManager.GameScore);
				// Challenge runs keep rank -1, so they never get name entry.
				ScoreRank = -1;
			}
		}
		else if (GameManager.PracticeFlag)
		{
			SaveData.PracticeHiScore(GameManager.GameScore);
		}

		// Input must be started before Update polls it each frame.
		InputController.Start();

		// The field is static, so it keeps its value when the scene loads again and the intro
		// plays only once.
		if (FirstRun == true)
		{
			FirstRun = false;
			StartCoroutine(LogoStart());
			// The menu stays hidden until a key is pressed after the intro.
			mainMenu.gameObject.SetActive(false);
		}
		else
		{
			SingletonMonoBehaviour<BgmManager>.Instance.Play(BgmManager.BgmType.Title);
		}

		// Back from a game, the board shows its score, and takes a name when it ranked.
		if (ScoreBoardMenu.NowScoreDispFlag)
		{
			if (ScoreRank >= 0)
			{
				scoreBoardMenu.SetNameEntry();
			}
			mainMenu.OpenMenu(scoreBoardMenu);
		}

		if (verText)
		{
			verText.text = "VER." + Application.version;
		}
	}

	// Update is called once per frame
	void Update()
	{
		InputController.Update();

		SingletonMonoBehaviour<SeManager>.Instance.ResetPlayCount();

		// Spawns one background effect every fifth frame.
		if (count % 5 == 0)
		{
			var t = Instantiate(effect);
			// A dir of 1 spawns at the top edge (y 240), turned 180 degrees and mirrored on x; a
			// dir of -1 spawns at the bottom edge.
			var dir = Random.Range(0, 2) == 0 ? 1 : -1;
			t.transform.SetParent(transform);
			Vector3 pos;
			int fieldSize = 20;
			// Integer Random.Range excludes its maximum, so x is a multiple of 16 from -320 to
			// 304.
			pos.x = Random.Range(-fieldSize, fieldSize) * 16f;
			pos.y = 240f * dir;
			pos.z = 0f;
			t.transform.localPosition = pos;
			t.transform.localEulerAngles = new Vector3(0f, 0f, dir == 1 ? 180f : 0f);
			var scl = effect.transform.localScale;
			scl.x = -dir;
			t.transform.localScale = scl;
		}

		if (anyKeyFont.gameObject.activeSelf)
		{
			// This branch turns off the prompt, so it runs once and each tween is added only once.
			if (InputController.GetButton(InputController.Button.Shot) ||
				InputController.GetButton(InputController.Button.Bomb) ||
				InputController.GetButton(InputController.Button.Start))
			{
				mainMenu.gameObject.SetActive(true);
				anyKeyFont.gameObject.SetActive(false);
				titleLogo.AddComponent<Tween>().
					SetDistance(Tween.MoveType.Constant, new Vector3(-60f, 0f, 0f), 32);
				// The 208 offset undoes the 208 added to the portrait in LogoStart.
				tachie.AddComponent<Tween>().
					SetDistance(Tween.MoveType.Constant, new Vector3(-208f, 0f, 0f), 32);
			}
			// Only the first 30 frames of each 240-frame cycle can flash, and only when count % 6
			// is 4 or 5, which gives five two-frame flashes.
			if (count % 240 < 30 && (count % 6) > 3)
			{
				anyKeyFont.SetColor(Color.magenta);
			}
			else
			{
				anyKeyFont.SetColor(Color.white);
			}
		}

		count++;
	}

	IEnumerator LogoStart()
	{
		// The logo starts with zero width and centred on x 0, and the portrait starts pushed 208
		// to the right.
		var scl = titleLogo.transform.localScale;
		scl.x = 0f;
		titleLogo.transform.localScale = scl;

		var pos = titleLogo.transform.localPosition;
		pos.x = 0f;
		titleLogo.transform.localPosition = pos;

		pos = tachie.transform.localPosition;
		pos.x += 208f;
		tachie.transform.localPosition = pos;

		// Waits 60 frames before the logo grows.
		for (int i = 0; i < 60; i++)
		{
			yield return null;
		}

		int endFrame = 60;
		float add = 1f / endFrame;
		scl = titleLogo.transform.localScale;
		for (int i = 0; i < endFrame; i++)
		{
			// The scale rises 1/60 each frame but is only applied every third frame. That gives
			// steps of 1/60, 4/60 and so on up to 58/60, and the line after the loop snaps it to
			// full size.
			scl.x += add;
			if (i % 3 == 0)
			{
				titleLogo.transform.localScale = scl;
			}
			yield return null;
		}

		titleLogo.transform.localScale = Vector3.one;

		anyKeyFont.gameObject.SetActive(true);

		// On the first run the title music starts only when the intro ends.
		SingletonMonoBehaviour<BgmManager>.Instance.Play(BgmManager.BgmType.Title);
	}

	static bool FirstRun = true;

	public int ScoreRank = -1;

	[SerializeField]
	TitleBackEffect effect;
	[SerializeField]
	GameObject titleLogo;
	[SerializeField]
	MenuManager mainMenu;
	[SerializeField]
	ScoreBoardMenu scoreBoardMenu;
	[SerializeField]
	AsciiFontManager anyKeyFont;
	[SerializeField]
	GameObject tachie;
	[SerializeField]
	AsciiFontManager verText;

	/// <summary>
	/// Frame counter that paces both the effect spawns and the blinking.
	/// </summary>
	int count;
}
