/*
 * On Start, passes its id and position to the EnemyCreater object found by name, then destroys
 * itself.
 */
using UnityEngine;

public class EnemyManagerEdit : MonoBehaviour {

	public int id;

	// Use this for initialization
	void Start () {
		GameObject.Find("EnemyCreater").GetComponent<EnemyCreater>().SetEnemyPosList(this);
		GameObject.Destroy(gameObject);
	}
	
}
