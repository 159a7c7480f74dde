/*
 * Runs a stage of the shooting game. It resets the static run state (stage, score, lives, item
 * progress, mode flags) for a new run, or carries it over between scene loads, then spawns the
 * stage or the tutorial. Each frame it drives pause, game over, HUD text, combo payout,
 * stage-clear saving and scene changes. Other objects call into it through the singleton instance
 * to add score, count extend items, build kill combos and spawn items or enemy pieces. Pause and
 * game over share one toggle: SetPause or SetGameOver flips pauseFlag and raises pauseInCheck, and
 * CheckPause applies the change on a later Update by enabling or disabling every BaseGameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameManager : SingletonMonoBehaviour<GameManager> {

	public const float GameScreenWidth = 640;
	public const float GameScreenHeight = 480;
	public const int StartPlayerLife = 3;
	public const int StageMax = 6;
	public const int DifficultNum = 2;

	private const string UiSlash = "/";
	private const string UiLife = "@X";
	private const string UiScore = "{0:D8}";

	public const int BombStockBonus = 200000;				//ボムストックボーナス

	/// <summary>
	/// Static fields survive scene reloads, so a story run carries StageNum, GameScore and
	/// PlayerLife from one stage scene to the next; Start resets them only when a new run begins.
	/// </summary>
	public static int StageNum = 0;			//ステージ番号
	public static int GameScore = 0;		//ゲームスコア
	public static int PlayerLife = StartPlayerLife;		//プレイヤーの残機
	public static int ItemGetNum = 0;		//アイテムの取得数

	public static int ItemNumListId = 0;                //現在のアイテム増加リストid

	public static bool PracticeFlag = false;            //プラクティスフラグ

	public static bool ChallengeFlag = false;           //チャレンジフラグ
	public static int ChallengeNum = 0;					//チャレンジ番号

	public static bool ContinueFlag = false;			//コンティニューしたか

	public static bool DamageFlag = false;				//ダメージを受けたか

	public static bool TutorialFlag = false;			//チュートリアルフラグ

	public static int AddPlayerLife = 0;                //プレイヤーの追加機数

	public static int Difficult = 0;                    //難易度，0が低く1が高い

	[SerializeField] List<StageManager> stageManagerList = new List<StageManager>();


	public const string CameraName = "PixelPerfectCamera";

	public PlayerManager Player;
	public GameObject PlayerParent;
	public GameObject EnemyParent;
	public GameObject PlayerBulletParent;
	public GameObject EnemyBulletParent;
	public GameObject UIParent;
	public ItemScore ItemScore;
	public FontEffect FontEffect;

	public bool GameClear;
	public int FrameCount;
	public int EnemyDestroyCountTime = -1;
	public const int EnemyDestroyFrame = 120;
	public int EnemyDestroyCount;

	[SerializeField] AsciiFontManager textScore;
	[SerializeField] AsciiFontManager textScoreHead;

	[SerializeField] AsciiFontManager textLife;
	[SerializeField] AsciiFontManager textItemNum;
	[SerializeField] MenuManager pauseMenu;
	[SerializeField] MenuManager gameOverMenu;
	[SerializeField] DestroyCountEffect destroyCountEffect;
	[SerializeField] StageStartFont startFont;
	[SerializeField] GameObject oneUpFont;
	[SerializeField] EditorManager editorManager;
	/// <summary>
	/// Item counts needed for each extra life; ItemNumListId indexes this list and stops at the
	/// last entry, which then applies to every later extend.
	/// </summary>
	[SerializeField] List<int> extendItemNumList = new List<int>();
	[SerializeField] public GameObject enemyPiece;

	[SerializeField] TutorialManager tutorialManager;

	bool pauseFlag;
	public bool PauseFlag { get { return pauseFlag; } }
	StageManager stageManager;

	/// <summary>
	/// Minimum number of frames counted in pauseCount before the Start button can toggle pause
	/// again.
	/// </summary>
	const int MaxPauseCount = 20;
	bool pauseInCheck;
	/// <summary>
	/// Flipped each time CheckPause applies a pending change, so it stays true for as long as the
	/// game is paused and makes Update stop early.
	/// </summary>
	bool returnFlag;
	int pauseCount;

	void Start() {
		//ゲーム開始時に初期化
		if (StageNum == 0 || PracticeFlag || ChallengeFlag) {
			GameScore = 0;
			ItemGetNum = 0;

			ContinueFlag = false;
			DamageFlag = false;

			if (!ChallengeFlag) {
				//アイテム獲得関係を初期化
				ItemNumListId = 0;
				// For example, AddPlayerLife 2 gives 3 + 2 = 5 lives.
				PlayerLife = StartPlayerLife + AddPlayerLife;
			} else {
				//チャレンジなら1up獲得できない
				ItemNumListId = extendItemNumList.Count - 1;
				PlayerLife = 1;
			}

			//ランダム値を初期化
			Random.InitState(System.DateTime.Now.Millisecond);
		}

		if (!editorManager.gameObject.activeSelf) {
			if (!TutorialFlag) {
				// StageNum indexes the prefab list directly, so it must be below
				// stageManagerList.Count; the clone is placed under this object's parent, not
				// under this object.
				var obj = Instantiate(stageManagerList[StageNum]);
				obj.transform.parent = transform.parent;
				stageManager = obj;
			} else {
				Instantiate(tutorialManager);
			}
		}
		if (textItemNum) textItemNum.text = ItemGetNum + UiSlash + extendItemNumList[ItemNumListId];

		InputController.Start();

	}

	/// <summary>
	/// Applies a pending pause change once: enables or disables every BaseGameObject to match
	/// pauseFlag, zeroes pauseCount on resume, and flips returnFlag. It returns true on that frame
	/// and returnFlag afterwards. Trace: Start sets pauseFlag true, the next frame disables objects
	/// and sets returnFlag true; on resume SetPause returns true, and the frame after re-enables
	/// objects and sets returnFlag back to false.
	/// </summary>
	bool CheckPause() {
		if (pauseInCheck) {
			var objects = FindObjectsOfType<BaseGameObject>();
			foreach (var e in objects) {
				e.enabled = !pauseFlag;
			}
			if (!pauseFlag) {
				pauseCount = 0;
			}
			pauseInCheck = false;

			returnFlag = !returnFlag;
			return true;
		} else {
			return returnFlag;
		}
	}

	void Update() {

		InputController.Update();

		SeManager.Instance.ResetPlayCount();

		//Playerが死んでいるならゲームオーバー
		if (Player.GetDeadFlag() && !pauseInCheck && !gameOverMenu.gameObject.activeSelf && !pauseMenu.gameObject.activeSelf) {
			if (ChallengeFlag) {
				//チャレンジを初期化
				GameScore = 0;
				// A challenge death skips the game-over menu and fades to the scene at index 0.
				Fade.Instance.SetScene(Common.SceneName[0], 30, 3);
				return;
			}
			if (SetGameOver()) {
				return;
			}
		} else if (InputController.GetButtonDown(InputController.Button.Start) && pauseMenu.AnimeEnd() &&
			!pauseInCheck && !gameOverMenu.gameObject.activeSelf && pauseCount >= MaxPauseCount) {
			//Pauseボタンを押した場合
			if (SetPause()) {
				return;
			}
		} else {
			++pauseCount;
			if (CheckPause()) {
				return;
			}
		}

		//弾をすべて消したら弾画面を戻す
		if (EnemyBulletParent.transform.childCount == 0) {
			Bullet.InitOrderInLayerNum(1);
		}

		//スコアの表示を更新
		if (textScore) {
			// The shared builder is cleared before reuse; D8 zero-pads to eight digits, e.g. 1234
			// becomes "00001234".
			Common.builder.Length = 0;
			textScore.text = Common.builder.AppendFormat(UiScore, GameScore).ToString();
		}

		//アイテム獲得数の表示を更新
		if (textItemNum) {
			textItemNum.text = ItemGetNum + UiSlash + extendItemNumList[ItemNumListId];

		}
		if (textLife && textItemNum) {
			textLife.text = UiLife + Player.life;

			// The life and item counters drop to half alpha while the player is at or below local
			// y -176; the score pair below does the same at or above 176.
			if (Player.transform.localPosition.y <= -176)
			{
				textLife.SetAlpha(0.5f);
				textItemNum.SetAlpha(0.5f);
			}
			else
			{
				textLife.SetAlpha(1.0f);
				textItemNum.SetAlpha(1.0f);
			}
		}	

		if (textScoreHead && textScore)
		{
			if (Player.transform.localPosition.y >= 176)
			{
				textScoreHead.SetAlpha(0.5f);
				textScore.SetAlpha(0.5f);
			}
			else
			{
				textScoreHead.SetAlpha(1.0f);
				textScore.SetAlpha(1.0f);
			}
		}		

		if (GameClear) {
			// Collisions stay off on every frame from the clear signal until the stage manager
			// reports the clear.
			Player.SetColliderEnable(false);
			if (stageManager && stageManager.CheckStageClear()) {

				if (!PracticeFlag) {

					// Progress is stored as StageNum + ChallengeNum. A hard clear also
					// raises normal's count when it is lower.
					if (SaveData.data.scoreDifficult[Difficult].clearStageNum < StageNum + ChallengeNum){
						SaveData.data.scoreDifficult[Difficult].clearStageNum = StageNum + ChallengeNum;

						if(Difficult >= 1 && SaveData.data.scoreDifficult[0].clearStageNum < StageNum + ChallengeNum){
							SaveData.data.scoreDifficult[0].clearStageNum = StageNum + ChallengeNum;
						}
						//クリアしたステージ数をリザルトを見た直後に記録
						SaveData.Save();
					}

					// After this increment StageNum counts cleared stages; below StageMax the
					// current lives carry into the next stage, and the scene at index 2 plays the
					// matching StoryId.
					StageNum++;
					if (StageNum < StageMax) {
						PlayerLife = Player.life;
						StoryManager.StoryId = StageNum;
						Fade.Instance.SetScene(Common.SceneName[2], 30, 3);
					} else {
						if (ChallengeFlag) {
							// Only challenge number 9 or higher grants the challenge achievement
							// and, while story 9 is still closed, plays story 9.
							if (ChallengeNum >= 9) {
								AchieveManager.SetStat(AchieveManager.AchievementType.ChallengeClear, 1);

								if (!SaveData.data.storyOpenArray[9]) {
									StoryManager.StoryId = 9;
									Fade.Instance.SetScene(Common.SceneName[2], 30, 3);
								} else {
									Fade.Instance.SetScene(Common.SceneName[0], 30, 3);
								}
							} else {
								Fade.Instance.SetScene(Common.SceneName[0], 30, 3);
							}
						} else {//（普通の）クリア時

							if (Difficult == 0) {
								AchieveManager.SetStat(AchieveManager.AchievementType.NormalClear, 1);
							} else {
								AchieveManager.SetStat(AchieveManager.AchievementType.HardClear, 1);
							}

							ScoreBoardMenu.NowScoreDispFlag = true;

							if (!ContinueFlag) {
								if (Difficult == 0) {
									AchieveManager.SetStat(AchieveManager.AchievementType.NormalNoContinueClear, 1);
									if (!DamageFlag) {
										AchieveManager.SetStat(AchieveManager.AchievementType.NormalNoMissClear, 1);
									}
								} else {
									AchieveManager.SetStat(AchieveManager.AchievementType.HardNoContinueClear, 1);
									if (!DamageFlag) {
										AchieveManager.SetStat(AchieveManager.AchievementType.HardNoMissClear, 1);
									}
								}
								SaveData.data.nonContinueClear = true;
								// A no-continue clear of the last stage shows story 7 (StageNum +
								// 1) instead of story 6.
								StoryManager.StoryId = StageNum + 1;
							} else {
								StoryManager.StoryId = StageNum;
							}

							Fade.Instance.SetScene(Common.SceneName[2], 30, 3);
						}
					}
				} else {
					Fade.Instance.SetScene(Common.SceneName[0], 30, 3);
				}
				// Cleared so that this block runs only once, after the scene fade has been
				// requested.
				GameClear = false;
			}
		}


		// Combo payout: the count is cashed in once EnemyDestroyCountTime has run down to zero and
		// Player.BombExist() is true, scoring the count cubed less the extra-life cut. For
		// example, 10 kills give 1000 points, or 800 with AddPlayerLife 2. Until then the
		// counter's green and blue fade with the timer, e.g. 0.5 with 60 of 120 frames left.
		if (EnemyDestroyCount > 0) {
			if (EnemyDestroyCountTime <= 0 && Player.BombExist()) {

				if (!TutorialFlag) {
					if (EnemyDestroyCount >= 100) {
						AchieveManager.SetStat(AchieveManager.AchievementType.Combo100, 1);
					}

					if (EnemyDestroyCount >= 200) {
						AchieveManager.SetStat(AchieveManager.AchievementType.Combo200, 1);
					}
				}

				CreateScoreFont(CheckScoreNum(EnemyDestroyCount * EnemyDestroyCount * EnemyDestroyCount), EnemyDestroyCount,
				destroyCountEffect.transform.localPosition);
				EnemyDestroyCount = 0;
				EnemyDestroyCountTime = -1;
				destroyCountEffect.gameObject.SetActive(false);
			} else {
				float colorG = (float)EnemyDestroyCountTime / EnemyDestroyFrame;
				if (colorG < 0) {
					colorG = 0;
				}
				destroyCountEffect.font.fontColor.g = colorG;
				destroyCountEffect.font.fontColor.b = colorG;
			}

		}

		// The combo timer stays frozen while the bomb flag is set.
		if (!Player.GetBombFlag()) {
			--EnemyDestroyCountTime;
		}

		++FrameCount;
	}

	/// <summary>
	/// Cuts a score by AddLifeScoreRate (0.1) per extra starting life, truncating, and never
	/// returns less than 1. For example, 1000 with 5 extra lives gives rate 0.5 and 1000 - 500 =
	/// 500; a score of 1 at rate 0.5 gives 1 - 0 = 1.
	/// </summary>
	int CheckScoreNum(int score) {

		float rate = AddPlayerLife * GameStartMenu.AddLifeScoreRate;
		score -= (int)(score * rate);

		if(score <= 0){
			score = 1;
		}

		return score;

	}

	public void AddScore(int score) {
		GameScore += score;

		// Any total of -1 or less, such as a sum that wraps past int.MaxValue, is pinned to
		// int.MaxValue.
		if (GameScore <= -1) {
			GameScore = int.MaxValue;
		}
	}

	/// <summary>
	/// Each call counts one item. Reaching the current threshold grants a life on Player, resets
	/// the count to 0 and moves to the next threshold, unless the last one is already in use.
	/// </summary>
	public void AddExtendItemNum() {
		++ItemGetNum;
		//一定回数取ったらNいっぱいカプセル
		if (ItemGetNum >= extendItemNumList[ItemNumListId]) {
			if (oneUpFont) {
				oneUpFont.SetActive(true);
			}
			++Player.life;

			ItemGetNum = 0;
			SeManager.Instance.Play(SeManager.SeType.Extend);

			if (ItemNumListId < extendItemNumList.Count - 1) {
				//現在のアイテム取得数を変更
				++ItemNumListId;
			}
		}
	}

	/// <summary>
	/// Only the first kill of a combo starts the 120-frame timer; later kills add to the count and
	/// move the counter without extending the timer.
	/// </summary>
	public void AddEnemyDestroyCount(Vector3 pos, int num = 1) {

		//点滅
		if (EnemyDestroyCount == 0) {
			EnemyDestroyCountTime = EnemyDestroyFrame;
			destroyCountEffect.gameObject.SetActive(true);
		}

		// Each coordinate that is not exactly 512 is scaled by 0.8, e.g. x 100 becomes 80.
		if (pos.x > 512 || pos.x < 512) {
			pos.x *= 0.8f;
		}

		if (pos.y > 384 || pos.y < 384) {
			pos.y *= 0.8f;
		}

		EnemyDestroyCount += num;

		destroyCountEffect.gameObject.SetActive(true);
		destroyCountEffect.Init();
		destroyCountEffect.transform.localPosition = pos;
		destroyCountEffect.font.text = EnemyDestroyCount.ToString();
	}

	public void CreateScoreFont(int score, int hitNum, Vector3 pos) {
		AddScore(score);

		// The popup gets both the points and the hit count that produced them.
		FontEffect effect = Instantiate(FontEffect);
		effect.transform.SetParent(UIParent.transform);
		effect.transform.localPosition = pos;
		effect.font.text = score.ToString();
		effect.num = score;
		effect.hitNum = hitNum;
	}

	/// <summary>
	/// Toggles pause. It returns true only when resuming, so Update skips the rest of that frame,
	/// and SetSaveInputFlag is called on the menu as it closes.
	/// </summary>
	public bool SetPause() {
		pauseFlag = !pauseFlag;
		pauseInCheck = true;

		pauseMenu.gameObject.SetActive(pauseFlag);

		//ポーズの間にメニューが押せないようにする挙動
		if (!pauseFlag) {
			pauseMenu.SetSaveInputFlag();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same toggle as SetPause, but for the game-over menu; closing it through a continue also
	/// zeroes the score and item progress.
	/// </summary>
	public bool SetGameOver() {
		pauseFlag = !pauseFlag;
		pauseInCheck = true;

		gameOverMenu.gameObject.SetActive(pauseFlag);

		if (!pauseFlag) {
			//スコアの初期化
			GameScore = 0;
			ItemGetNum = 0;
			ItemNumListId = 0;

			//ポーズの間にメニューが押せないようにする挙動
			gameOverMenu.SetSaveInputFlag();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the first active, non-Small enemy in child order that lies within 200 units of pos,
	/// which is not necessarily the nearest one; returns null if there is none.
	/// </summary>
	public EnemyManager GetEnemyObj(Vector3 pos) {
		foreach (Transform t in EnemyParent.transform) {
			if (t.gameObject.activeSelf) {
				EnemyManager enemyObj = t.GetComponent<EnemyManager>();
				//サイズが小さいものは除外
				if (enemyObj && enemyObj.size != EffectManager.ExplosionSize.Small) {
					if ((t.position - pos).magnitude <= 200) {
						return enemyObj;
					}
				}
			}
		}

		return null;
	}

	public void DestroyAllEnemy() {
		foreach (Transform t in EnemyParent.transform) {
			if (t.gameObject.activeSelf) {
				EnemyManager obj = t.GetComponent<EnemyManager>();
				if (obj) {
					obj.DestroyAction();
				}
			}
		}
	}

	public void DestroyAllEnemyBullet() {
		// Destroy takes effect at the end of the frame, so destroying children inside this loop
		// does not disturb the iteration; every child must carry a Bullet component.
		foreach (Transform t in EnemyBulletParent.transform) {
			var obj = t.GetComponent<Bullet>();
			obj.SetDestroyObj();
			Destroy(t.gameObject);
		}
	}

	public void StopAllEnemyShotPoint() {
		// Passing true includes inactive shot points.
		var objArray = EnemyParent.GetComponentsInChildren<ShotPoint>(true);
		foreach (var obj in objArray) {
			obj.Stop();
		}
	}

	public void CreateItem(Vector3 pos, int num) {

		if (!SingletonMonoBehaviour<GameManager>.Instance.ItemScore) {
			return;
		}

		for (int i = 0; i < num; i++) {
			ItemScore item = Instantiate(ItemScore);
			item.transform.SetParent(EnemyParent.transform);
			// Each item starts at a random offset from pos and tweens fast-to-slow by twice that
			// offset over ItemScore.DestroyTime.
			item.transform.localPosition = Common.GetRandomVector(32, 8) + pos;
			item.gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,
			(item.transform.localPosition - pos) * 2, ItemScore.DestroyTime);
		}

		// On hard, one enemy piece spawns per three items, rounded down: 7 items give 2 pieces,
		// and 2 items give none.
		if (Difficult > 0) {
			int number = num / 3;
			if (number > 0) {
				SingletonMonoBehaviour<GameManager>.Instance.CreateEnemyPiece(pos, number);
			}
		}
	}

	public void CreateEnemyPiece(Vector3 pos, int num) {

		if (!enemyPiece) {
			return;
		}

		for (int i = 0; i < num; i++) {
			GameObject piece = Instantiate(enemyPiece);
			piece.transform.SetParent(EnemyParent.transform);
			piece.transform.localPosition = Common.GetRandomVector(60, 40) + pos;
			piece.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,
			(piece.transform.localPosition - pos) * 2, 30);
		}

	}

	public void SetStartFont() {
		if (startFont) {
			startFont.gameObject.SetActive(true);
		}
	}

	public bool CheckEnemyNum(int num) {
		// Returns false when EnemyParent is missing.
		return EnemyParent && EnemyParent.transform.childCount == num;
	}

	//スコア以外のスタティックデータをセット
	public static void SetStaticData(int stageNum = 0, int challengeNum = 0,
	bool practiceFlag = false, bool challengeFlag = false, bool tutorialFlag = false,
	bool movieMode = false, int storyId = 0) {

		// AddPlayerLife and Difficult are zeroed here, so callers assign them after this call;
		// PlayerLife, ItemGetNum and ContinueFlag are left for Start to reset.
		GameScore = 0;
		StageNum = stageNum;
		ChallengeNum = challengeNum;
		PracticeFlag = practiceFlag;
		ChallengeFlag = challengeFlag;
		TutorialFlag = tutorialFlag;
		AddPlayerLife = 0;
		Difficult = 0;
		StoryManager.MovieMode = movieMode;
		StoryManager.StoryId = storyId;

		ScoreBoardMenu.NowScoreDispFlag = false;

	}

	/// <summary>
	/// Swaps in the given menu only for the slots that already hold one.
	/// </summary>
	public void ChangePauseTutorialMenu(MenuManager menu) {
		if (pauseMenu) {
			pauseMenu = menu;
		}

		if(gameOverMenu){
			gameOverMenu = menu;
		}
	}
}
