/*
 * Scripted enemy that eases in, fires one volley at count 180 and then accelerates away, switching
 * its move effects on at the entry and again when acceleration begins. Unassigned slots in the
 * effect array are skipped.
 */
using UnityEngine;

public class Enemy08 : EnemyManager {

	[SerializeField]
	private ShotPoint shotPoint;

	[SerializeField]
	private MoveEffect[] moveEffectArray = new MoveEffect[2];

	protected override void Start() {
		base.Start ();

		// 移動用のTween処理
		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,new Vector3(-400, 0, 0), 300);

		//MoveEffect設定ON
		for( int i = 0; i < moveEffectArray.Length; i++ )
		{
			if( moveEffectArray[i] )
			{
				moveEffectArray[i].SetEffect (100);
			}
		}
	}

	protected override void Update() {

		base.Update ();

		int accelCount = 460;

		//弾道打ち
		if ((count == 180) && shotPoint ) {
			shotPoint.Shoot();
		}

		//ある程度時間たったら加速する
		if (count >= accelCount ) {

			
			// Speed grows by 0.03 on each Update from count 460 on, with no cap: 100 Updates later
			// it is 3.0 above its value at 460.
			speed += 0.03f;

			//MoveEffect設定ON
			if( count == accelCount )
			{
				for( int i = 0; i < moveEffectArray.Length; i++ )
				{
					if( moveEffectArray[i] )
					{
						moveEffectArray[i].SetEffect (300);
					}
				}
			}
		}
	}



}
