/*
 * Enemy that spawns a ring of eight copies of childObj and rotates childParent by rotSpeed degrees
 * on every Update. It fires once at count 60, and at count 520 it tweens toward twice its
 * inherited startPos.
 */
using UnityEngine;

public class Enemy18 : EnemyManager {

	[SerializeField]
	private GameObject childParent;
	[SerializeField]
	private GameObject childObj;

	[SerializeField]
	private ShotPoint shotPoint;

	[SerializeField]
	private float rotSpeed;

	private const int MaxObject = 8;

	private const int AwayFrame = 520;

	private const int tweenFrame = 140;

	protected override void Start() {

		float baseRadian = Mathf.PI / 4;

		for (int i = 0; i < MaxObject; i++) {

			if (childObj) {

				GameObject obj = Instantiate(childObj);

				Vector3 vector = Vector3.zero;
				float radius = 96.0f;
				// Copies sit 45 degrees apart on a radius of 96 and are rotated to their own
				// angle; i = 2 lands at (0, 96), rotated 90 degrees.
				vector.x += Mathf.Cos(baseRadian * i ) * radius;
				vector.y += Mathf.Sin(baseRadian * i ) * radius;

				obj.transform.parent = childObj.transform.parent;
				obj.transform.localPosition = vector;
				obj.transform.localEulerAngles = Vector3.forward * (baseRadian * i * Mathf.Rad2Deg);
				obj.transform.localScale = childObj.transform.localScale;
				obj.SetActive(true);
			}
		}

		gameObject.AddComponent<Tween>().SetTarget(Tween.MoveType.SlowToFast,new Vector3(180, 0, 0), tweenFrame);

		base.Start ();
	}

	protected override void Update() {

		if (count == 60 && shotPoint) {
			shotPoint.Shoot ();
		}

		if (childParent) {

			Vector3 vector = childParent.transform.localEulerAngles;
			vector.z += rotSpeed;
			childParent.transform.localEulerAngles = vector;
		}

		if (count == AwayFrame) {
			gameObject.AddComponent<Tween>().SetTarget(Tween.MoveType.SlowToFast, startPos * 2.0f, 280);
		}

		base.Update ();
	}
}
