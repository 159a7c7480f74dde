/*
 * Sets up a new story run. Menu item 1 picks 0 to 5 extra lives, item 2 cycles the difficulty, and
 * item 0 starts the run with those choices. The choices are static, so they persist when the menu
 * is opened again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStartMenu : MenuManager {
	public static readonly string[] DifficultName = {"NORMAL", "HARD"};
	const int MaxAddLife = 5;
	public const float AddLifeScoreRate = 0.1f;

	static int addLife = 0;
	static int difficult = 0;
	void Start() {
		SetLifeText();
		SetDifficultText();

	}

	protected override void Update() {
		base.Update();

		if (Fade.Instance.IsChangeScene()) {
			return;
		}

		if (!AnimeEnd()) {
			return;
		}
		
		if (menuId == 1) {
			int axis = InputController.GetAxisRepeat(InputController.Axis.Horizontal);
			if (axis == -1 && addLife > 0) {
				--addLife;
				SetLifeText();
				SeManager.Instance.Play(SeManager.SeType.Cursor01);
			}

			if (axis == 1 && addLife < MaxAddLife) {
				++addLife;
				SetLifeText();
				SeManager.Instance.Play(SeManager.SeType.Cursor01);
			}
		} else if (menuId == 2) {
			int axis = InputController.GetAxisRepeat(InputController.Axis.Horizontal);
			if (axis == 1) {
				// Wraps between the 2 difficulties in either direction. Adding DifficultNum keeps the
				// value non-negative.
				difficult = (++difficult) % GameManager.DifficultNum;
				SetDifficultText();
				SeManager.Instance.Play(SeManager.SeType.Cursor01);
			}
			if (axis == -1) {
				difficult = (--difficult + GameManager.DifficultNum) % GameManager.DifficultNum;
				SetDifficultText();
				SeManager.Instance.Play(SeManager.SeType.Cursor01);
			}
		}
	}

	void SetLifeText() {
		// For example, addLife 2 shows "LIFE 5 (SCORE -20%)", matching the 0.1-per-life cut in
		// GameManager's combo scoring.
		string str = " (SCORE " + -addLife * 10 + "%)";
		fontList[1].text = "LIFE " + (addLife + GameManager.StartPlayerLife);
		if (addLife > 0) {
			fontList[1].text += str;
		}
	}

	void SetDifficultText() {
		fontList[2].text = "DIFFICULT " + DifficultName[difficult];
	}

	protected override void PushButton() {
		switch (menuId) {
			case 0:
			// SetStaticData zeroes AddPlayerLife and Difficult, so the chosen values must be
			// assigned after this call.
			GameManager.SetStaticData(0, 0, false, false, false, false, 0);
			GameManager.AddPlayerLife = addLife;
			GameManager.Difficult = difficult;
			Fade.Instance.SetScene("Story", 30, 3);
			break;
			case 3:
			BackMenu();
			break;
		}
	}
}
