/*
 * Handles the game-over menu: choice 0 revives the player, closes the menu through SetGameOver and
 * marks the run as continued. Choice 1 fades to the title and shows the score board only for a
 * plain story run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameOverMenu : MenuManager {

	void Start() {
	}

	protected override void Update() {
		base.Update();
	}

	protected override void PushButton() {
		if (menuId == 0) {
			SingletonMonoBehaviour<GameManager>.Instance.Player.Init();
			SingletonMonoBehaviour<GameManager>.Instance.SetGameOver();
			GameManager.ContinueFlag = true;
		} else if (menuId == 1) {
			Fade.Instance.SetScene("Title", 30, 1);
			if (!GameManager.PracticeFlag && !GameManager.ChallengeFlag && !GameManager.TutorialFlag) {
				ScoreBoardMenu.NowScoreDispFlag = true;
			}
		}

	}
}
