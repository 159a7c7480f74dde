/*
 * Shows the saved high-score table for one difficulty and, once SetNameEntry has been called, lets
 * the player type a name into the row at TitleManager.Instance.ScoreRank. Awake and Start read the
 * static NowScoreDispFlag to pick GameManager.Difficult and to show the score just played.
 * OnEnable rebuilds every row from SaveData for difficultNum and flattens the rows, and Update
 * stretches them back to full height. Update switches difficulty by deactivating and reactivating
 * the GameObject so that OnEnable runs again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class ScoreBoardMenu
  : MenuManager
{
  [SerializeField]
  AsciiFontManager nowScoreObj;
  [SerializeField]
  AsciiFontManager difficultText;
  public static bool NowScoreDispFlag;

  const string NameEntryStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!?@ ";
  const float VSpace = -36;
  const int MaxNameNum = 3;

  bool nameEntry = false;
  string nameStr = "";
  int strId = 0;
  int fontCount = 0;
  int difficultNum = 0;

  void Start()
  {
    if (NowScoreDispFlag) {
      // D8 pads to eight digits inside a ten-wide field, so a score of 1234 shows as "  00001234".
      nowScoreObj.text = string.Format("YOUR SCORE {0, 10:D8}", GameManager.GameScore);
      nowScoreObj.gameObject.SetActive(true);
    }
  }
  void Awake()
  {
    if (NowScoreDispFlag) {
      difficultNum = GameManager.Difficult;
    }
  }
  protected void OnEnable()
  {
    if (difficultText) {
      difficultText.text = GameStartMenu.DifficultName[difficultNum];
    }
    if (fontList != null) {
      for (int i = 0; i < fontList.Count; i++) {
        // A stageNum below StageMax is shown as a 1-based stage (2 becomes "3"), and anything else
        // counts as a full clear.
        string s = (SaveData.data.scoreDifficult[difficultNum].scoreArray[i].stageNum < GameManager.StageMax) ?
          (SaveData.data.scoreDifficult[difficultNum].scoreArray[i].stageNum + 1).ToString() : "ALL";
        fontList[i].text =
          string.Format("No.{0, 2}  {1, -4}  {2, -5} {3, 10:D8}", i + 1,
      SaveData.data.scoreDifficult[difficultNum].scoreArray[i].name, s,
        SaveData.data.scoreDifficult[difficultNum].scoreArray[i].score);
        // The rows start at zero height, and the grow step in Update raises them back to full
        // height.
        fontList[i].transform.localScale = new Vector3(1, 0, 1);
        // Each row sits 36 units below the one before it, so row 3 is at y = -108.
        fontList[i].transform.localPosition = Vector3.up * (VSpace * i);
        // Green and blue fall off row by row, so the colour shades from near white toward red.
        // With 10 rows, a runs from 0.0766 up to 0.7656.
        float a = 0.765625f / fontList.Count * (i + 1);
        fontList[i].SetColor(new Color(1, 1 - a, 1 - a, 1));
      }
      // Resetting the counter restarts the grow animation every time the table is enabled.
      animeCount = 0;
      if (nameEntry) {
        // The row being named is highlighted, which needs nameEntry to be set before the object is
        // enabled.
        fontList[TitleManager.Instance.ScoreRank].SetColor(new Color(1, 0.8f, 0, 1));
      }
    }
  }
  protected override void Update()
  {
    if (!nameEntry) {
      if (!Fade.Instance.IsChangeScene() && AnimeEnd()) {
        // Changing difficulty is blocked while the score just played is on screen.
        if (!nowScoreObj.gameObject.activeSelf) {
          float hori = InputController.GetAxisRepeat(InputController.Axis.Horizontal);
          if (hori == 1) {
            difficultNum = (difficultNum + 1) % GameStartMenu.DifficultName.Length;
            SeManager.Instance.Play(SeManager.SeType.Cursor01);
            // Toggling the object off and on makes OnEnable redraw the table for the new
            // difficulty.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
          }
          if (hori == -1) {
            // Adding Length before the modulo keeps the index non-negative, so with 4
            // difficulties, 0 wraps to 3.
            difficultNum = (difficultNum - 1 + GameStartMenu.DifficultName.Length) % GameStartMenu.DifficultName.Length;
            SeManager.Instance.Play(SeManager.SeType.Cursor01);
            gameObject.SetActive(false);
            gameObject.SetActive(true);
          }
        }
        if (InputController.GetButtonDown(InputController.Button.Shot) ||
            InputController.GetButtonDown(InputController.Button.Bomb) ||
            InputController.GetButtonDown(InputController.Button.Start)) {
          BackMenu();
          // The next opening starts from the first difficulty, because Awake does not run again.
          difficultNum = 0;
          // Saving happens only after a game. Hiding the score also turns difficulty switching
          // back on.
          if (nowScoreObj.gameObject.activeSelf) {
            SaveData.Save();
            nowScoreObj.gameObject.SetActive(false);
          }
        }
      }
    } else {
      int scoreNo = TitleManager.Instance.ScoreRank;
      if (InputController.GetButtonDown(InputController.Button.Shot)) {
        // Shot appends the character under the cursor, and the third character ends entry and
        // saves the name.
        nameStr += NameEntryStr[strId];
        if (nameStr.Length >= MaxNameNum) {
          nameEntry = false;
          SaveData.data.scoreDifficult[difficultNum].scoreArray[scoreNo].name = nameStr;
          SaveData.Save();
        }
        SeManager.Instance.Play(SeManager.SeType.BombShot);
      } else if (InputController.GetButtonDown(InputController.Button.Bomb)) {
        // Bomb deletes the last character and does nothing when the name is empty.
        if (nameStr.Length > 0) {
          nameStr = nameStr.Remove(nameStr.Length - 1);
          SeManager.Instance.Play(SeManager.SeType.Explosion01);
        }
      } else if (InputController.GetButtonDown(InputController.Button.Start)) {
        // Start ends entry early and saves whatever has been typed, even an empty name.
        nameEntry = false;
        SaveData.data.scoreDifficult[difficultNum].scoreArray[scoreNo].name = nameStr;
        SaveData.Save();
      } else {
        int hori = InputController.GetAxisRepeat(InputController.Axis.Horizontal);
        if (hori == 1) {
          // Resetting fontCount makes the newly chosen character show at once rather than
          // mid-blink.
          strId = (strId + 1) % NameEntryStr.Length;
          fontCount = 0;
          SeManager.Instance.Play(SeManager.SeType.Cursor01);
        }
        if (hori == -1) {
          strId = (strId - 1 + NameEntryStr.Length) % NameEntryStr.Length;
          fontCount = 0;
          SeManager.Instance.Play(SeManager.SeType.Cursor01);
        }
      }
      string tmpStr = nameStr;
      if (nameEntry && nameStr.Length < MaxNameNum) {
        // In each 60-frame cycle the candidate character shows for 30 frames and an underscore for
        // the other 30.
        if (fontCount % 60 < 30) {
          tmpStr += NameEntryStr[strId];
        } else {
          tmpStr += "_";
        }
      }
      string s = (SaveData.data.scoreDifficult[difficultNum].scoreArray[scoreNo].stageNum < GameManager.StageMax) ?
        (SaveData.data.scoreDifficult[difficultNum].scoreArray[scoreNo].stageNum + 1).ToString() : "ALL";
      fontList[scoreNo].text =
  string.Format("No.{0, 2}  {1, -4}  {2, -5} {3, 10:D8}",
      (scoreNo + 1),
      tmpStr,
      s,
      SaveData.data.scoreDifficult[difficultNum].scoreArray[scoreNo].score);
      fontCount++;
    }

    // This runs in both modes. Height is animeCount/AnimeFrame and includes the final value of 1,
    // so with AnimeFrame = 10 it goes 0, 0.1 and so on up to 1.0.
    if (fontList != null && animeCount <= AnimeFrame) {
      for (int i = 0; i < fontList.Count; i++) {
        Vector3 v = fontList[i].transform.localScale;
        v.y = (float)animeCount / AnimeFrame;
        fontList[i].transform.localScale = v;
      }
      animeCount++;
    }
  }
  /// <summary>
  /// Left empty. All input for this menu is read in Update.
  /// </summary>
  protected override void PushButton()
  {
  }
  public void SetNameEntry()
  {
    nameEntry = true;
  }
}
