/*
 * Holds the tutorial's pages. Each page has one string per language, an optional object shown
 * while the page is current, and an item count that TutorialManager reads. Call Init once, with id
 * at 0, before the other methods. NextMessage hides the current page's object, moves forward, and
 * returns false after the last page. Arrow hints are used up in order as their pages come up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMessage : BaseGameObject
{
	public bool NextMessage()
	{
		if (messageList[id].activeObj)
		{
			messageList[id].activeObj.SetActive(false);
		}
		id++;
		if (id < messageList.Count)
		{
			if (messageList[id].activeObj)
			{
				messageList[id].activeObj.SetActive(true);
			}
			SetArrow();
			return true;
		}
		// After the last page the arrow is hidden and false is returned.
		arrow.SetActive(false);
		return false;
	}

	public void Init()
	{
		if (messageList[id].activeObj)
		{
			messageList[id].activeObj.SetActive(true);
		}
		//言語設定は開始する時点で確定しているので、一通信開始時点でロード
		language = SaveData.language;
		SetArrow();
	}

	public string GetMessage()
	{
		int languageId = language;
		// Falls back to language 0 when a page has fewer translations: with two strings and
		// language 2, it returns string 0.
		if (languageId > messageList[id].messageList.Count - 1)
		{
			languageId = 0;
		}
		return messageList[id].messageList[languageId];
	}
	public int GetItemNum()
	{
		return messageList[id].itemNum;
	}

	void SetArrow()
	{
		// Only the head of the list is checked, so entries must be in ascending pageId order. Each
		// entry is removed once used, so an arrow shows only once per instance.
		if (arrowList.Count > 0 && id == arrowList[0].pageId)
		{
			arrow.SetActive(true);
			arrow.transform.localPosition = arrowList[0].pos;
			var rot = Vector3.zero;
			rot.z = arrowList[0].rot;
			arrow.transform.localEulerAngles = rot;
			arrowList.RemoveAt(0);
		}
		else
		{
			arrow.SetActive(false);
		}
	}

	[Serializable]
	public class MessageData
	{
		[TextArea(1, 6)] public List<string> messageList = new List<string>();
		public GameObject activeObj;
		/// <summary>
		/// TutorialManager reads this: above 0 means that many items once, -1 means a steady
		/// stream, and other values spawn nothing.
		/// </summary>
		public int itemNum;
	}
	[Serializable]
	class ArrowPoint
	{
		public int pageId;
		public Vector3 pos = Vector3.zero;
		public float rot;
	}

	[SerializeField]
	List<ArrowPoint> arrowList = new List<ArrowPoint>();

	[SerializeField]
	public List<MessageData> messageList = new List<MessageData>();

	[SerializeField]
	GameObject arrow;

	int id;
	int language;
}
