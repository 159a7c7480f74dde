/*
 * Enemy that slides in, then, while its animator's IsAttack flag is set, hops through four offsets
 * on a circle of radius 60 and fires at each hop before leaving to the left. Its Animator is
 * stepped by hand with Time.fixedDeltaTime, and without an Animator nothing after base.Update
 * runs.
 */
using UnityEngine;

public class Enemy09 : EnemyManager {

	[SerializeField]
	private Animator anim;
	[SerializeField]
	private MoveEffect moveEffect;

	[SerializeField]
	private ShotPoint shotPoint;

	private int angleCount = 0;
	/// <summary>
	/// Set to -1 when spawned below y = 0 to negate the hop angles; since cosine is even, this
	/// mirrors only the y offsets.
	/// </summary>
	private float angleFlag = 1;

	protected override void Start() {
		base.Start ();
		
		// 移動用のTween処理
		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,new Vector3(-240, 0, 0), 120);

		//MoveEffect設定ON
		if( moveEffect ){
			moveEffect.SetEffect (60);
		}

		// 出現位置が下の場合、XY両方をひっくり返す
		if (transform.position.y < 0) {
			angleFlag = -1;
		}
	}

	protected override void Update() {
		
		base.Update ();

		if (!anim) {

			return;
		}		

		anim.Update ( Time.fixedDeltaTime);

		//ある程度時間たったら攻撃開始
		if (count == 120) {
			anim.SetBool ("IsAttack", true);
		}

		// IsAttack is set at count 120, so hops come at 140, 210, 280 and 350, and the fifth step
		// at 420 clears the flag and starts the exit.
		if (anim.GetBool ("IsAttack") && count % 70 == 0) {

			//回り込み砲台
			if (angleCount < 4) {

				//角度で移動量を算出したい
				float radian = Mathf.PI / 4 - ((angleCount) * Mathf.PI / 2); //0.7853982f:π/4
				// With angleFlag 1, angleCount 0 to 3 gives π/4, -π/4, -3π/4 and -5π/4, so the
				// offsets are about (42.4, 42.4), (42.4, -42.4), (-42.4, -42.4) and (-42.4, 42.4).
				float radius = 60;

				//右回りにしたい場合はangleflagを掛け算として実装
				float x = Mathf.Cos (radian * angleFlag) * radius;
				float y = Mathf.Sin (radian * angleFlag) * radius;

				gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,new Vector3(x,y,0), 60);

				if( shotPoint ){
					shotPoint.Shoot ();
				}

			} else {//通常攻撃（直線）

				anim.SetBool ("IsAttack", false);
				gameObject.AddComponent<Tween> ().SetDistance (Tween.MoveType.SlowToFast, new Vector3 (-640, 0, 0), 180);
			}

			//MoveEffect設定ON
			if( moveEffect ){
				moveEffect.SetEffect (30);
			}

			angleCount++;
		}
	}
}
