/*
 * Enemy that moves 460 along x as it enters, shoots at once and again at count 130, then from
 * count 190 accelerates by 0.05 on each Update while refreshing its move effects.
 */
using UnityEngine;

public class Enemy11 : EnemyManager {

	[SerializeField]
	private ShotPoint shotPoint;

	[SerializeField]
	private MoveEffect[] moveEffects = new MoveEffect[2];

	protected override void Start() {

		base.Start ();

		// 移動用のTween処理
		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,new Vector3(460, 0, 0), 180);

		//初速だけ弾打っておこう
		if( shotPoint ){
			shotPoint.Shoot ();
		}

		//MoveEffect設定ON
		for( int i = 0; i < moveEffects.Length; i++ )
		{
			if( moveEffects[i] )
			{
				moveEffects[i].SetEffect (120);
			}
		}
	}

	protected override void Update() {

		base.Update ();

		if (count >= 190) {

			
			speed += 0.05f;

			//MoveEffect設定ON
			if (count % 10 == 0) {
				// During acceleration the effects are re-armed at 300 on every count divisible by
				// 10: 190, 200, 210 and so on.
				for (int i = 0; i < moveEffects.Length; i++) {
					if (moveEffects [i]) {
						moveEffects [i].SetEffect (300);
					}
				}
			}
		}

		//弾道打ち
		if ((count == 130 ) && shotPoint ) {
			shotPoint.Shoot();
		}
	}
}
