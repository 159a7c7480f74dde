/*
 * Plays back a serialized spawn timeline in which each entry's frame is the number of updates to
 * wait after the previous spawn. Update counts down; at zero it instantiates the entry at popCount
 * under the enemy parent and loads the next entry's delay. Entries with a delay of 0 therefore
 * spawn in the same update. After the last entry it keeps that enemy as LastEnemy and sets
 * EndFlag. SetEnemyPosList records new entries at popCount, timed by saveFrame, the updates since
 * the last spawn or insert.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCreater : BaseGameObject
{
	[System.Serializable]
	public struct EnemyPop
	{
		public int frame;
		public int id;
		public Vector3 pos;

	};

	[SerializeField]
	private List<EnemyPop> enemyPopList = new List<EnemyPop>();

	[SerializeField]
	private int popCount = 0;

	[SerializeField]
	private EnemyPrefab enemyPrefab = null;

	private int count;      //敵を生成するカウント
	private int saveFrame;

	private EnemyManager lastEnemy;
	public EnemyManager LastEnemy
	{
        get { return lastEnemy; }
	}

	private bool endFlag = false;
	public bool EndFlag
	{
		get { return endFlag; }
	}

	private void Start()
	{
		if(enemyPopList.Count > 0)
			count = enemyPopList[0].frame;
	}

	private void Update()
	{
		if (endFlag == true) return;
        for(int i = popCount; i < enemyPopList.Count; i++)
		{
			// The loop keeps going only while count is zero, so a run of entries with frame 0 all
			// spawn in this update.
			if (count != 0) break;

			int enemyId = enemyPopList[i].id;
            EnemyManager enemy = Instantiate(enemyPrefab.enemyList[enemyId]);

			enemy.transform.SetParent(SingletonMonoBehaviour<GameManager>.Instance.EnemyParent.transform);
			enemy.transform.localPosition = enemyPopList[i].pos;
            enemy.transform.localScale = enemyPrefab.enemyList[enemyId].transform.localScale;
            enemy.transform.localEulerAngles = Vector3.zero;

			if(i >= enemyPopList.Count - 1)
			{
				lastEnemy = enemy;
                endFlag = true;
			}
			else
			{
				count = enemyPopList[i+1].frame;
			}

            saveFrame = 0;
			popCount++;
		}
		// The decrement comes after the loop, so an entry with frame N spawns exactly N updates
		// after the previous one.
		count--;
		saveFrame++;
	}

	/// <summary>
	/// リストにセット
	/// </summary>
	/// <param name="edit"></param>
	public void SetEnemyPosList(EnemyManagerEdit edit)
	{
		EnemyPop enemyPop = new EnemyPop();
		enemyPop.id = edit.id;
		enemyPop.pos = edit.transform.localPosition;
		//丸める
		enemyPop.pos.x = Mathf.Floor(enemyPop.pos.x);
		enemyPop.pos.y = Mathf.Floor(enemyPop.pos.y);
		enemyPop.pos.z = 0;
        // The delay recorded is the number of updates since the last spawn or insert, and the
        // reset makes the next insert measure from here.
        enemyPop.frame = saveFrame;
        saveFrame = 0;

		// Inserting at popCount and then advancing it puts the entry behind the playback point, so
		// Update won't spawn it again; the enemy is instead created directly below.
		enemyPopList.Insert(popCount, enemyPop);
		popCount++;

        EnemyManager enemy = Instantiate(enemyPrefab.enemyList[enemyPop.id]);
        enemy.transform.SetParent(SingletonMonoBehaviour<GameManager>.Instance.EnemyParent.transform);
        enemy.transform.localPosition = enemyPop.pos;
        enemy.transform.localScale = enemyPrefab.enemyList[enemyPop.id].transform.localScale;
        enemy.transform.localEulerAngles = Vector3.zero;
	}
}
