/*
 * Enemy that starts at speed 4, fires once at count 40, and at count 80 turns over 90: by -180
 * degrees when above y = 0 and by +180 otherwise.
 */
using UnityEngine;

public class Enemy15 : EnemyManager
{

	[SerializeField]
	private ShotPoint shotPoint;

	protected override void Start() {
		 
		//登場
		speed = 4;
		base.Start ();
	}

	protected override void Update() {
		if (count == 80) {
			float angle = 180;
			if (transform.localPosition.y > 0) {
				angle *= -1;
			}

			gameObject.AddComponent<TweenRotaion> ().SetDistance (TweenRotaion.MoveType.Constant, angle, 90);
		}

		//弾道発射
		if ((count == 40 ) && shotPoint ) {
			shotPoint.Shoot();
		}
		base.Update();
	}


}
