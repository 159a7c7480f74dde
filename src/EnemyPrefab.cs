/*
 * Holds the enemy prefabs, indexed by the id stored in spawn entries.
 */
using System.Collections.Generic;
using UnityEngine;

//敵のプレハブを管理しているクラス
public class EnemyPrefab : MonoBehaviour {

	public List<EnemyManager> enemyList = new List<EnemyManager>();
}
