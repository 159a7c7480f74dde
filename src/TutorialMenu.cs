/*
 * Tutorial menu. Every item except the last two starts that lesson's message, the second-to-last
 * resumes play, and the last fades back to the title.
 */
using UnityEngine;

public class TutorialMenu : MenuManager
{
	//メニューのボタン押した時の挙動
	override protected void PushButton()
	{
		//メニューの項目の最初から3番目までは、
		//表示するチュートリアル文章が入っているので、それを表示して
		if (menuId < fontList.Count - 2)
		{
			SingletonMonoBehaviour<GameManager>.Instance.SetPause();
			// Clears enemies and their bullets so each lesson starts on an empty field.
			SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemy();
			SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemyBullet();
			// menuId is also the index into the message list. With five items, ids 0 to 2 are
			// lessons, 3 resumes and 4 returns to the title.
			tutorialManager.SetMessage(menuId);
			Init();
		}
		//メニューの項目の残り2つはそれぞれ
		//最初はチュートリアルを再開、次にタイトルに戻る
		//最初を機能させるためのメニュー項目選択直後の処理
		else if (menuId < fontList.Count - 1)
		{
			// Resuming re-inits the player but leaves the score and position as they are.
			SingletonMonoBehaviour<GameManager>.Instance.Player.Init();
			SingletonMonoBehaviour<GameManager>.Instance.SetPause();
		}
		else
		{
			//ポーズメニュー的なデータは破棄してタイトルに戻る
			SingletonMonoBehaviour<Fade>.Instance.SetScene("Title", 30, 3);
		}
	}

	void Init()
	{
		// Resets the score, item counters and player position for a fresh lesson.
		GameManager.GameScore = 0;
		SingletonMonoBehaviour<GameManager>.Instance.Player.Init();
		SingletonMonoBehaviour<GameManager>.Instance.Player.gameObject.transform.localPosition = PlayerInitPos;
		GameManager.ItemGetNum = 0;
		GameManager.ItemNumListId = 0;
	}

	readonly Vector3 PlayerInitPos = new Vector3(-150f, 0f, 0f);

	[SerializeField]
	TutorialManager tutorialManager;		//TutorialManager
}
