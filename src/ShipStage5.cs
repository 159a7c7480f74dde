/*
 * Moves a ship through waypoints set in the editor and spawns the boss as its child when the last
 * move starts. count holds the remaining delay before the next move; each entry's frame is its
 * delay after the previous move and time is its tween length.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipStage5 : BaseGameObject
{
	[System.Serializable]
	private struct Move
	{
		public Vector2 pos;
		public int frame;
		public int time;
	}

	//Editor上で配置用のデータを設定
	[SerializeField]
	private List<Move> moveList = new List<Move>();

	[SerializeField]
	private Vector2 startPos; //スタート位置


	[SerializeField]
	private GameObject boss;

	[SerializeField]
	private int moveCount = 0;

	private int count;


	void Start()
	{
		transform.parent = GameManager.Instance.EnemyParent.transform;

		transform.localPosition = new Vector3(startPos.x, startPos.y, 0);

		if (0 < moveList.Count) {
			count = moveList [0].frame;
		}
	}

	void Update()
	{

		// An entry whose frame is 0 starts in the same Update as the one before it. For example,
		// frames 30, 0 and 60 start moves 0 and 1 together on the 31st Update, and move 2 starts
		// 60 Updates later.
		for (int i = moveCount; i < moveList.Count; i++) {
			if (count != 0) {
				break;
			}
			gameObject.AddComponent<Tween> ().SetTarget (Tween.MoveType.SlowToSlow, new Vector3 (moveList [i].pos.x, moveList [i].pos.y, 0), moveList [i].time);

			if (i < moveList.Count-1) {
				count = moveList [i+1].frame;
			} else if( boss ){

				//最後の時にボスなどを登場させる
				GameObject obj = Instantiate(boss);
				obj.transform.SetParent ( transform);
				obj.transform.localPosition = boss.transform.localPosition;
			}
			moveCount++;
		}

		count--;
	}

}
