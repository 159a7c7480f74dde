/*
 * Slow enemy that eases 100 to the left after spawning, then from count 360 speeds up until speed
 * passes 4.
 */
using UnityEngine;

public class Enemy13 : EnemyManager {

	//移動用
	[SerializeField]
	private MoveEffect moveEffect;


	protected override void Start() {
		
		base.Start ();

		// Assigned after base.Start, so this value is the one in effect from the start.
		speed = 0.5f;

		// 移動用のTween処理
		Vector3 distanceVector = Vector3.zero;
		distanceVector.x = -100;
		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,distanceVector, 80);


		//MoveEffect設定ON
		if( moveEffect ){
			moveEffect.SetEffect (60);
		}
	}

	protected override void Update() {

		base.Update ();

		//加速挙動
		if (count >= 360 && speed <= 4) {

			// Starting from 0.5, about 350 Updates of +0.01 pass before speed exceeds 4 and growth
			// stops.
			speed += 0.01f;
		}

		//MoveEffect設定ON
		if( (count == 360) && moveEffect )
		{
			moveEffect.SetEffect (180);
		}
	}
}
