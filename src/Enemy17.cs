/*
 * Enemy that eases in, fires its main gun at count 40, swings toward the player's height at 160,
 * fires both wing guns at 180 and accelerates from 300. These steps run only while life is above
 * zero, but the part sprites copy sprite's color on every Update.
 */
using UnityEngine;

public class Enemy17 : EnemyManager {

	//移動用
	[SerializeField]
	private MoveEffect moveEffect;

	[SerializeField]
	private ShotPoint[] shotPointWingArray = new ShotPoint[2];

	[SerializeField]
	private ShotPoint shotPoint;


	//パーツの色の参照
	[SerializeField]
	private System.Collections.Generic.List<SpriteRenderer> partsSprites = new System.Collections.Generic.List<SpriteRenderer>();

	protected override void Start() {

		// 移動用のTween処理
		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,new Vector3(-200, 0, 0), 60);

		//MoveEffect設定ON
		if( moveEffect ){
			moveEffect.SetEffect (40);
		}

		base.Start ();
	}

	protected override void Update() {

		if (life > 0) {

			//最初に主砲を放つ
			if (count == 40) {
				shotPoint.Shoot ();
			}

			if (count == 160) {

				//方向転換
				Tween tween = gameObject.AddComponent<Tween>();
				float x = -60;
				// The offset toward the player is clamped to ±100: with the player at y 250 and
				// the enemy at 50, the offset of 200 is reduced to 100.
				float offsetY = (GameManager.Instance.Player.transform.localPosition.y - transform.localPosition.y);
				float maxOffsetY = 100;
				if (offsetY >= maxOffsetY) {
					offsetY = maxOffsetY;
				}

				if (offsetY <= -maxOffsetY) {
					offsetY = -maxOffsetY;
				}
				tween.SetDistance(Tween.MoveType.Constant,new Vector3(x, offsetY, 0), 20);

				//DerayFoundEffect
				moveEffect.SetEffect (20);
			}

			//撃ちだし
			if (count == 180) {
			
				//翼弾を放つ
				for (int i = 0; i < shotPointWingArray.Length; i++) {
					shotPointWingArray [i].Shoot ();
				}
			}

			//高速移動
			if (count > 300) {

				// Grows by 0.08 on each Update from count 301, with no cap.
				speed += 0.08f;

			}

			//MoveEffect設定ON
			if(( count == 300 ) && moveEffect )
			{
				moveEffect.SetEffect (180);
			}
		}

		//画面外に出るため、色を一致させないといけないものはここで
		for (int i = 0; i < partsSprites.Count; i++) {
			if (partsSprites[i]) {
				partsSprites [i].color = sprite.color;
			}
		}

		base.Update ();
	}
}
