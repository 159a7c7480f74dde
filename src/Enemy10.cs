/*
 * Enemy that moves in with a vertical offset of 100 toward y = 0, fires its centre gun at count
 * 100, and at count 120 starts the Move iterator, which Update advances one step per call. Move
 * makes a long straight pass while triggering the Attack animation. It then spins a full turn,
 * fires the side guns and ramps up speed. The Animator is stepped manually on each Update, and
 * null wing slots are skipped in ShotWing.
 */
using UnityEngine;
using System.Collections;

public class Enemy10 : EnemyManager
{
	[SerializeField]
	private ShotPoint[] shotPointSide = new ShotPoint[2];

	[SerializeField]
	private ShotPoint[] shotPointWing = new ShotPoint[2];

	[SerializeField]
	private ShotPoint shotPointCenter;

	[SerializeField]
	private Animator anim;

	//移動用
	[SerializeField]
	private MoveEffect moveEffect;
	private IEnumerator moveRoutine;

	protected override void Start() {
		
		base.Start ();

		// 初期設定上下のアクション
		float y = ( (transform.localPosition.y>0)?-100:100);

		// 移動用のTween処理
		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.SlowToSlow,new Vector3(640, y, 0), 200);

		//MoveEffect設定ON
		if( moveEffect ){
			moveEffect.SetEffect (120);
		}
	}

	protected override void Update() {
		
		base.Update ();

		if( anim ){
			anim.Update ( Time.fixedDeltaTime);
		}

		// moveRoutine is assigned at count 120 after this check, so Move's first step runs on the
		// following Update.
		if (moveRoutine != null) {
			moveRoutine.MoveNext ();
		}

		//弾道打ち
		if ((shotPointCenter ) && count == 100) {
			shotPointCenter.Shoot();
		}

		//ある程度時間たったら高速移動に入る
		if (count == 120) {
			moveRoutine = Move();
		}
	}

	/// <summary>
	/// Stepped manually from Update, so each yield equals one frame; it clears moveRoutine itself
	/// when done.
	/// </summary>
	private IEnumerator Move() {
		
		//矢印移動
		int frame = 290;

		// 初期設定上下のアクション
		float y = ( (transform.localPosition.y>0)?-100:100);

		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.Constant,new Vector3(-100, y, 0), frame);

		if( anim ){
			anim.SetTrigger ("Attack");
		}

		for (int i = 0; i < frame; i++) {
			yield return null;
		}

		frame = 60;
		if( moveEffect ){
			moveEffect.SetEffect (80);
		}

		//回転しながら上下の攻撃ポイント発射

		TweenRotaion tweenRotation = gameObject.AddComponent<TweenRotaion>();
		float angle = 360;
		// The spin direction depends on which side of y = 0 it is on now: at or below zero the
		// turn is -360 degrees.
		if (transform.localPosition.y <= 0) {
			angle *= -1;
		}

		tweenRotation.SetDistance (TweenRotaion.MoveType.Constant, angle, frame);
		// Speed gains 2 here and 0.05 on each of the 60 steps below, 5 in total by the end of the
		// spin.
		speed += 2f;
		for (int i = 0; i < shotPointSide.Length; i++) {
			shotPointSide [i].Shoot ();
		}

		for (int i = 0; i < frame; i++) {

			speed += 0.05f;

			yield return null;
		}

		moveRoutine = null;
	}

	/// <summary>
	/// Fires the wing guns; called by an animation event.
	/// </summary>
	public void ShotWing(){

		for( int i = 0; i < shotPointWing.Length; i++){

			if( shotPointWing[i]){

				shotPointWing[i].Shoot();
			}

		}
	}


}
