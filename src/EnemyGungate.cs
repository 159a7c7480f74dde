/*
 * Turret tied to a boss. While the boss's life is above zero, it fires on every Update, and
 * whenever count is a multiple of 800 it starts the Special iterator, which Update steps once per
 * call in place of normal fire. Special stops aiming at the player, turns 90 degrees, fires
 * shotPoint2, turns back 180 degrees and resumes aiming.
 */
using UnityEngine;
using System.Collections;

public class EnemyGungate : EnemyManager {

	[SerializeField]
	private EnemyManager boss;
	[SerializeField]
	private ShotPoint shotPoint;
	[SerializeField]
	private ShotPoint shotPoint2;

	private IEnumerator special;

	protected override void Start() {
		base.Start ();
	}

	protected override void Update() {

		if (boss.life > 0) {
			if (special != null) {
				special.MoveNext ();
			} else {

				//たまに特殊動作
				if (count % 800 == 0) {
					special = Special ();
				}

				if (special == null) {	//コンティニュー対策
					//普段の射撃
					if (shotPoint) {
						shotPoint.Shoot ();
					}
				}
			}
		}

		base.Update();
	}

	private IEnumerator Special() {

		//プレイヤーを狙わなくなる
		PlayerLook = false;

		gameObject.AddComponent<TweenRotaion>().SetDistance(TweenRotaion.MoveType.Constant,90,70);

		for (int i = 0; i < 40; i++) {
			yield return null;
		}

		if (shotPoint2) {
			shotPoint2.Shoot ();
		}

		for (int i = 0; i < 60; i++) {
			yield return null;
		}

		gameObject.AddComponent<TweenRotaion>().SetDistance(TweenRotaion.MoveType.Constant,-180,40);

		for (int i = 0; i < 80; i++) {
			yield return null;
		}

		//プレイヤーを狙う
		PlayerLook = true;

		// Waits of 40, 60 and 80 steps make the sequence last 180 Updates; normal fire resumes on
		// the next Update.
		special = null;
	}
}
