using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A column of rows with a cursor. Up and down move it (with repeat, wrapping, skipping rows locked
/// in notOpenList); Shot pushes the row and Bomb goes back. The rows open over AnimeFrame frames,
/// and no input is taken until then, nor during a scene fade.
/// A plain menu opens the menu set for the pushed row and hides itself.
/// </summary>
public class MenuManager : MonoBehaviour {
	protected const int AnimeFrame = 10;

	[SerializeField] protected List<AsciiFontManager> fontList = new List<AsciiFontManager>();
	[SerializeField] protected List<bool> notOpenList = new List<bool>();

	/// <summary>
	/// The menu each row opens, by row; none for a row without one.
	/// </summary>
	[SerializeField] List<MenuManager> nextMenuList = new List<MenuManager>();

	protected int menuId = 0;
	protected int animeCount = AnimeFrame;

	MenuManager backMenu;
	bool saveInputFlag;

	void OnEnable() {
		animeCount = 0;
	}

	protected virtual void Update() {
		//開く演出
		if (animeCount <= AnimeFrame) {
			for (int i = 0; i < fontList.Count; i++) {
				Vector3 scl = fontList[i].transform.localScale;
				scl.y = (float)animeCount / AnimeFrame;
				fontList[i].transform.localScale = scl;
			}
		}
		animeCount++;

		if (Fade.Instance.IsChangeScene() || !AnimeEnd()) {
			return;
		}

		//閉じたボタンを離すまで入力しない
		if (saveInputFlag) {
			if (InputController.GetButton(InputController.Button.Shot) ||
				InputController.GetButton(InputController.Button.Bomb) ||
				InputController.GetButton(InputController.Button.Start)) {
				return;
			}
			saveInputFlag = false;
		}

		// Up is +1 on the vertical axis and moves toward row 0.
		int move = -InputController.GetAxisRepeat(InputController.Axis.Vertical);
		if (move != 0 && fontList.Count > 0) {
			for (int i = 0; i < fontList.Count; i++) {
				menuId = (menuId + move + fontList.Count) % fontList.Count;
				if (!IsLocked(menuId)) {
					break;
				}
			}
			SeManager.Instance.Play(SeManager.SeType.Cursor01);
		}

		for (int i = 0; i < fontList.Count; i++) {
			fontList[i].SetColor(i == menuId ? Color.white : Color.gray);
		}

		if (InputController.GetButtonDown(InputController.Button.Shot)) {
			if (!IsLocked(menuId)) {
				SeManager.Instance.Play(SeManager.SeType.BombShot);
				PushButton();
			}
		} else if (InputController.GetButtonDown(InputController.Button.Bomb)) {
			BackMenu();
		}
	}

	bool IsLocked(int id) {
		return id < notOpenList.Count && notOpenList[id];
	}

	protected virtual void PushButton() {
		if (menuId < nextMenuList.Count && nextMenuList[menuId]) {
			OpenMenu(nextMenuList[menuId]);
		}
	}

	/// <summary>
	/// Hides this menu and shows the one given, which goes back to this one.
	/// </summary>
	public void OpenMenu(MenuManager menu) {
		menu.backMenu = this;
		menu.SetSaveInputFlag();
		gameObject.SetActive(false);
		menu.gameObject.SetActive(true);
	}

	/// <summary>
	/// Closes this menu and shows the one it was opened from; a menu opened by no other stays.
	/// </summary>
	protected void BackMenu() {
		if (backMenu) {
			gameObject.SetActive(false);
			backMenu.gameObject.SetActive(true);
			backMenu.SetSaveInputFlag();
		}
	}

	public bool AnimeEnd() {
		return animeCount >= AnimeFrame;
	}

	/// <summary>
	/// Ignores input until Shot, Bomb and Start are all released.
	/// </summary>
	public void SetSaveInputFlag() {
		saveInputFlag = true;
	}
}
