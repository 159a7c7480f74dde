/*
 * Enemy that enters, moves 140 toward the other side of y = 0 at count 180, and runs 600 to the
 * left at count 360. When it is destroyed, a detachable part is split off and sent along its own
 * tween path with the lower move effect. Start sets up its tweens before base.Start, and Update
 * runs its phase checks before base.Update.
 */
using UnityEngine;

public class Enemy12 : EnemyManager {

	//パーツ部分取り外し用
	[SerializeField]
	private EnemyManager parts;

	//移動用
	[SerializeField]
	private MoveEffect moveEffect;

	[SerializeField]
	private MoveEffect moveEffectLow;

	protected override void Start() {

		// 移動用のTween処理
		Vector3 distanceVector = Vector3.zero;
		distanceVector.x = -300;

		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,distanceVector, 100);

		//MoveEffect設定ON
		if( moveEffect ){
			moveEffect.SetEffect (40);
		}

		if( moveEffectLow ){
			moveEffectLow.SetEffect (40);
		}

		base.Start ();
	}

	protected override void Update()
	{

		//上下移動アクション（中盤のみ）
		if (count == 180) {
			Vector3 vector = Vector3.zero;

			float height = 140;

			if (transform.localPosition.y <= 0) {	//登場位置で分岐
				vector.y = height;
			} else {
				vector.y = -height;
			}
			gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,vector, 120);

			if( moveEffectLow ){
				moveEffectLow.SetEffect (40);
			}
		}

		//後半左旋移動
		if (count == 360) {
			Vector3 vector = Vector3.zero;

			vector.x = -600;
			gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToFast,vector, 240);

			//直前にMoveEffect起動
			if( moveEffect ){
				moveEffect.SetEffect (180);
			}

			if( moveEffectLow ){
				moveEffectLow.SetEffect (180);
			}

		}


		base.Update ();

	}

	public override void DestroyAction()
	{
		//詳細
		if (parts) {
			// Reparenting to this object's parent keeps the part from following this transform
			// once it is split off.
			parts.transform.parent = transform.parent;
			parts.gameObject.AddComponent<InvisibleDestory>();

			// GetComponent returns one Tween out of possibly several stacked on this object; that
			// Tween is passed to Copy on a new Tween on the part. Two further tweens then move the
			// part 100 right over 30 and then 700 left over 280.
			Tween tween = gameObject.GetComponent<Tween>();
			if (tween) {
				parts.gameObject.AddComponent<Tween>().Copy(tween);
			}
			tween = parts.gameObject.AddComponent<Tween>();
			Vector3 vector = Vector3.zero;
			vector.x = 100;
			tween.SetDistance(Tween.MoveType.FastToSlow,vector, 30);

			tween = parts.gameObject.AddComponent<Tween>();
			vector.x = -700;
			tween.SetDistance(Tween.MoveType.SlowToFast,vector, 280);

			if( moveEffectLow ){
				moveEffectLow.SetEffect (180);
			}
		}

		base.DestroyAction ();
	}
}
