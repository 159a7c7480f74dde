/*
 * Runs a frame-counted script for a background. Each Move entry adds a Tween at its start frame to
 * move the object to its position over its time. Each ChangeScrollRate entry adds its addRate to
 * scrollRate in equal steps across its time frames. Start precomputes the rate each change should
 * end at, so the final step can snap to the exact value.
 */
using System.Collections.Generic;
using UnityEngine;

public class BgManager : BaseGameObject
{
	[System.Serializable]
	private struct ChangeScrollRate
	{
		public int frame;
		public int time;
		public Vector2 addRate;
	};

	[System.Serializable]
	private struct Move
	{
		public Vector2 pos;
		public int frame;
		public int time;
	};


	public Vector2 scrollRate = new Vector2( 1, 0 );

	[SerializeField]
	private List<Move> moveList = new List<Move>();

	[SerializeField]
	private List<ChangeScrollRate> scrollRateList = new List<ChangeScrollRate>();
	private List<Vector2> scrollRateResult = new List<Vector2>();
	
	private int count = 0;

	private void Start()
	{
		// スクロール変更後の位置を計算
		for (int i = 0;i< scrollRateList.Count;i++ )
		{
			// Results are cumulative: each change builds on the previous entry's result, assuming
			// the entries run in list order.
			Vector2 v = new Vector2(0, 0);
			if (i == 0)
			{
				v = scrollRate + scrollRateList[i].addRate;
			}
			else
			{
				v = scrollRateResult[i - 1] + scrollRateList[i].addRate;
			}

			scrollRateResult.Add(v);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// 移動
		for (int i = 0; i < moveList.Count; i++)
		{
			if (moveList[i].frame == count)
			{
				// 移動コンポーネントを追加
				gameObject.AddComponent<Tween>().SetTarget(Tween.MoveType.Constant, new Vector3(moveList[i].pos.x, moveList[i].pos.y, 0), moveList[i].time);
			}
		}

		// スクロールレート変更
		for (int i = 0; i < scrollRateList.Count; i++)
		{
			int endFrame = scrollRateList[i].frame + scrollRateList[i].time;

			// The window is frame+1 through frame+time: with addRate (2,0) and time 4, x grows 0.5
			// per frame for four frames, so a starting rate of 1 becomes 3. When time is 0 the
			// window is empty, so the division below is never reached.
			if (scrollRateList[i].frame < count && endFrame >= count)
			{
				scrollRate.x += scrollRateList[i].addRate.x / scrollRateList[i].time;
				scrollRate.y += scrollRateList[i].addRate.y / scrollRateList[i].time;

				if (endFrame == count)
				{
					// Snapping to the precomputed value removes rounding drift left by the
					// per-frame steps.
					scrollRate = scrollRateResult[i];
				}
			}
		}

		count++;
	}
}
