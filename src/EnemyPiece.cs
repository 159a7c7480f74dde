/*
 * Enemy that waits until any Tween attached before its Start is gone, then once nudges itself away
 * from the screen edges. Until count 600 it fires on every Update after count 120 and is clamped
 * on screen. At count 600 it turns to 180 degrees, stops tracking the player and leaves with
 * rising speed.
 */
using UnityEngine;

public class EnemyPiece : EnemyManager {

	[SerializeField]
	private ShotPoint shotPoint;


	//移動用
	[SerializeField]
	private MoveEffect moveEffect;

	private Tween startTween;

	private bool tweenFlag = false;
	private bool endFlag = false;

	protected override void Start() {
		
		base.Start ();

		//MoveEffect設定ON
		if( moveEffect ){
			moveEffect.SetEffect (1200);
		}

		// If no Tween is present yet, the nudge in Update runs right away.
		startTween = GetComponent<Tween> ();
	}

	protected override void Update()
	{
		// すでに初期Tweenがない場合、ずっとチェックするように。
		if (!tweenFlag && !startTween) {

			tweenFlag = true;

			// x below -100 moves 300 right, -100 to 0 moves 150 right, above 250 moves 150 left,
			// and 0 to 250 stays. For example, x -200 and y 200 add a move of 300 right and a
			// separate move of 100 down.
			if (transform.position.x < -100) { //左端から出現した場合は右へ
				gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToSlow, Vector3.right * 300, 60);
			} else if (transform.position.x < 0) {		// 中心
				gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToSlow, Vector3.right * 150, 60);
			} else if( transform.position.x > 250) {		//右端の出現は左へ
				gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToSlow, Vector3.right * -150, 60);
			}

			//垂直位置限界との干渉チェック
			if (transform.position.y > 150) {
				gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToSlow, Vector3.up * -100, 60);
			} else if (transform.position.y < -150) {
				gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToSlow, Vector3.up * 100, 60);
			} 
		}

		if (count == 600) {

			endFlag = true;
			gameObject.AddComponent<TweenRotaion> ().SetTarget (TweenRotaion.MoveType.Constant, 180, 60);
			//方向転換停止
			PlayerLook = false;
		}

		if (!endFlag) {
			//従来動作
			if (( count > 120 ) && shotPoint ) {
				shotPoint.Shoot();
			}

			Clamp();

		} else {

			//減速しない様に単純な終了処理
			speed += 0.05f;
		}
			
		base.Update ();
	}

	//クランプ処理
	private void Clamp () {

		float width = 320.0f;
		float height = 240.0f;
		float xcut = 16.0f;
		float ycut = 16.0f;

		// The bounds are x ±304 and y ±224, 16 inside ±320 and ±240.
		Vector2 min = new Vector2(-width + xcut, -height + ycut);
		Vector2 max = new Vector2( width - xcut,  height - ycut);

		Vector3 pos = transform.localPosition;

		pos.x = Mathf.Clamp(pos.x, min.x, max.x);
		pos.y = Mathf.Clamp(pos.y, min.y, max.y);

		transform.localPosition = pos;
	}
}
