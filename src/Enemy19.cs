/*
 * Enemy that fires its centre gun on every Update until count 400, then fires its away gun once
 * and sets speed to 2. If its parts object is destroyed, life is set to zero and speed to 0.5,
 * which ends all of this logic.
 */
using UnityEngine;

public class Enemy19 : EnemyManager {

	[SerializeField]
	private GameObject parts;

	[SerializeField]
	private ShotPoint shotPointCenter;
	[SerializeField]
	private ShotPoint shotPointCenterAway;
	private const int AwayFrame = 400;

	protected override void Start() {

		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.Constant,new Vector3(-200, 0, 0), 40);

		base.Start ();
	}

	protected override void Update() {

		if (life > 0) {

			//到着後一定時間経過で弾を発射
			if (count < AwayFrame) {
				if (shotPointCenter) {
					shotPointCenter.Shoot();
				}
			} else if (count == AwayFrame) {
				speed = 2;
				if (shotPointCenterAway) {
					shotPointCenterAway.Shoot ();
				}
			}

			if (!parts) {
				life = 0;
				speed = 0.5f;
			}
		}
		base.Update();
	}
}
