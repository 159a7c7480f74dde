/*
 * Grows or shrinks the object's x and y scale in equal steps from its start scale to limitScale
 * over endTime frames, keeping z at 0. It then snaps to limitScale and destroys either the object
 * or only this component.
 */
using UnityEngine;

public class GameObjectAnime : BaseGameObject {

	public int endTime = 60;				//終わるまでの時間
	public Vector3 limitScale;				//大きさの上限
	[SerializeField] bool endDeadObj = true;
	Vector2 addScl;
	float addScale;
	int count;

	void Start() {
		addScl.x = (limitScale.x - transform.localScale.x) / endTime;
		addScl.y = (limitScale.y - transform.localScale.y) / endTime;	
	}

	void Update() {

		Vector3 scl = transform.localScale;

		scl.x += addScl.x;
		scl.y += addScl.y;
		scl.z = 0;

		if (count >= endTime) {
			scl = limitScale;
			if (endDeadObj) {
				Destroy(gameObject);
			} else {
				Destroy(this);
			}
		}

		transform.localScale = scl;
		++count;

	}

}
