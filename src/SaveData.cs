using UnityEngine;

/// <summary>
/// Scores, progress and unlocks kept across runs as JSON in PlayerPrefs. The volumes (0 to 100) and
/// the text language are settings the managers read.
/// </summary>
[System.Serializable]
public class SaveData {
	private const string SaveKey = "SaveData";
	public const int ScoreNum = 10;

	public static SaveData data = new SaveData();

	public static int bgmVolume = 100;
	public static int seVolume = 100;
	public static int language = 0;

	[System.Serializable]
	public class ScoreData {
		public string name = "---";
		public int stageNum;
		public int score;
	}

	[System.Serializable]
	public class ScoreDifficult {
		public int clearStageNum;                       //クリアしたステージ数
		public ScoreData[] scoreArray = new ScoreData[ScoreNum];

		public ScoreDifficult() {
			for (int i = 0; i < scoreArray.Length; i++) {
				scoreArray[i] = new ScoreData();
			}
		}
	}

	public ScoreDifficult[] scoreDifficult = { new ScoreDifficult(), new ScoreDifficult() };
	public int[] challengeScoreArray = new int[ChallengeMenu.ChallengeMax];
	public int[] practiceScoreArray = new int[GameManager.StageMax];
	public bool[] storyOpenArray = new bool[StoryManager.StoryMax];
	public bool nonContinueClear;                       //ノーコンティニューでクリアしたか

	public static void Load() {
		string json = PlayerPrefs.GetString(SaveKey);
		data = (json.Length > 0) ? JsonUtility.FromJson<SaveData>(json) : new SaveData();
	}

	public static void Save() {
		PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(data));
	}

	/// <summary>
	/// Puts the score, with the stage reached, into the current difficulty's table above the first
	/// lower score, and returns that row; -1 when it beats no row. The name is entered later.
	/// </summary>
	public static int ScoreRankIn(int score) {
		ScoreData[] table = data.scoreDifficult[GameManager.Difficult].scoreArray;
		for (int i = 0; i < table.Length; i++) {
			if (score > table[i].score) {
				for (int j = table.Length - 1; j > i; j--) {
					table[j] = table[j - 1];
				}
				table[i] = new ScoreData { name = "", stageNum = GameManager.StageNum, score = score };
				return i;
			}
		}
		return -1;
	}

	//チャレンジのハイスコアを記録
	public static void ChallengeHiScore(int score) {
		if (score > data.challengeScoreArray[GameManager.ChallengeNum]) {
			data.challengeScoreArray[GameManager.ChallengeNum] = score;
			Save();
		}
	}

	//プラクティスのハイスコアを記録
	public static void PracticeHiScore(int score) {
		if (score > data.practiceScoreArray[GameManager.StageNum]) {
			data.practiceScoreArray[GameManager.StageNum] = score;
			Save();
		}
	}
}
