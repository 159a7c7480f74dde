/*
 * Builds the challenge menu once: ten score rows and a BACK row, placed 32 units apart. Rows are
 * locked according to stage progress on the first difficulty. PushButton starts the chosen
 * challenge or goes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeMenu : MenuManager {
	public const int ChallengeMax = 10;

	[SerializeField] AsciiFontManager baseFont;

	void Start() {
		if(fontList.Count <= 0) {
			for(int i = 0; i <= ChallengeMax; i++) {
				var obj = Instantiate(baseFont);

				Vector3 pos = Vector3.zero;
				pos.y = i * -32f;

				obj.transform.SetParent(transform);
				obj.transform.localPosition = pos;
				// Rows start with zero height.
				obj.transform.localScale = new Vector3(1f, 0f, 1f);
				obj.gameObject.SetActive(true);

				obj.fontColor = (i == menuId) ? Color.white : Color.gray;

				if(i < ChallengeMax) {
					// Gives text like "No. 3  00012345", with the number padded to two places and
					// the score to eight digits.
					obj.text = "No." + string.Format("{0,2:D}", i + 1)
						+ string.Format("  {0:D8}", SaveData.data.challengeScoreArray[i]);
				} else {
					obj.text = "BACK";
				}

				fontList.Add(obj);
			}

			if(notOpenList.Count == 0) {
				for(int i = 0; i < fontList.Count; i++) {
					if(i < ChallengeMax) {
						//一つ目の難易度のクリア数から開放
						notOpenList.Add(i > SaveData.data.scoreDifficult[0].clearStageNum - 5);
					} else {
						//BACK
						notOpenList.Add(false);
					}
				}
			}
		}
	}

	protected override void PushButton() {
		if(menuId < ChallengeMax) {
			// menuId is passed as the challenge index.
			GameManager.SetStaticData(GameManager.StageMax, menuId, false, true, false, false, 0);
			SingletonMonoBehaviour<Fade>.Instance.SetScene("Game", 30, 3);
		} else {
			BackMenu();
		}
	}
}
