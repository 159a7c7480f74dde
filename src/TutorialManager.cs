/*
 * Runs a tutorial scene. On start it puts tutorialMenu in place of the pause menu, pauses, and
 * binds the text canvas to the named camera. Each frame, while that menu is hidden and the message
 * box is shown, it spawns items as the current page asks and turns the page when Shot is pressed.
 * When no page is left, it hides the box. TutorialMenu calls SetMessage to swap in a fresh
 * instance of the chosen message prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		SingletonMonoBehaviour<GameManager>.Instance.ChangePauseTutorialMenu(tutorialMenu);
		SingletonMonoBehaviour<GameManager>.Instance.SetPause();

		textCanvas.worldCamera = GameObject.Find(GameManager.CameraName).GetComponent<Camera>();

		//フォントのスムージングを切る
		message.material.mainTexture.filterMode = FilterMode.Point;

		//皆大画面は800*480で作成しているので、その画面の縦の大きさに対しての倍率にキャンバスの大きさを変更
		cs.scaleFactor = Screen.height / 480;
	}

	// Update is called once per frame
	void Update()
	{
		//メニュー表示中はメッセージボックスを非表示にする
		//tutorialMenuはpauseMenuを入れ替えて表示も切り替えるので、
		//tutorialMenuの表示を逆さまにしているぞ
		if (tutorialMenu.gameObject.activeSelf == false)
		{
			if (messageBox.activeSelf == true)
			{
				// An itemNum above 0 spawns that many items once per page. An itemNum of -1 spawns
				// one item every 10 frames while itemCount is under 600, which is 60 items. Zero
				// spawns nothing.
				int itemNum = messageWork.GetItemNum();
				if (itemNum > 0)
				{
					if (itemCount == 0)
					{
						SingletonMonoBehaviour<GameManager>.Instance.CreateItem(ItemPos, itemNum);
						itemCount++;
					}
				}
				else if (itemNum == -1)
				{
					if (itemCount < 600 && itemCount % 10 == 0)
					{
						SingletonMonoBehaviour<GameManager>.Instance.CreateItem(ItemPos, 1);
					}
					itemCount++;
				}
				if (InputController.GetButtonDown(InputController.Button.Shot))
				{
					if (messageWork.NextMessage() == true)
					{
						message.text = messageWork.GetMessage();
						// Resets the counter so the new page's items spawn.
						itemCount = 0;
					}
					else
					{
						messageBox.SetActive(false);
						nextPageText.SetActive(false);
					}
				}
			}
		}
	}

	public void SetMessage(int id)
	{
		if (messageWork)
		{
			// Destroys the previous message instance, so only one is live.
			Destroy(messageWork.gameObject);
		}
		messageWork = Instantiate(messageList[id]);
		messageBox.SetActive(true);
		nextPageText.SetActive(true);
		// Init loads the language setting, so it must run before GetMessage.
		messageWork.Init();
		message.text = messageWork.GetMessage();
		itemCount = 0;
	}

	readonly Vector3 ItemPos = new Vector3(150f, 0f, 0f);

	[SerializeField]
	List<TutorialMessage> messageList = new List<TutorialMessage>();		//チュートリアル表示文章

	[SerializeField]
	MenuManager tutorialMenu;			//メニュー
	[SerializeField]
	Canvas textCanvas;					//以下文章表示用ゲームオブジェクト
	[SerializeField]
	Text message;
	[SerializeField]
	GameObject messageBox;
	[SerializeField]
	GameObject nextPageText;
	[SerializeField]
	CanvasScaler cs;

	TutorialMessage messageWork;
	/// <summary>
	/// Counts items or frames for the current page, depending on itemNum.
	/// </summary>
	int itemCount;
}
