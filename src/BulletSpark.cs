/*
 * Records the player's position when created. Once within 5 units of that point, it drops a
 * sparkBullet of the same scale at its spot under EnemyBulletParent and destroys itself.
 */
using UnityEngine;

public class BulletSpark : Bullet {
	[SerializeField] Bullet sparkBullet;

	Vector3 targetPos = Vector3.zero;

	void Awake() {
		// Awake runs at instantiation, so the target is fixed at that moment.
		targetPos = SingletonMonoBehaviour<GameManager>.Instance.Player.transform.localPosition;
	}

	protected override void Start() {
		base.Start();
	}

	protected override void Update() {
		if((targetPos - transform.localPosition).magnitude <= 5f) {
			Transform obj = Instantiate(sparkBullet).transform;
			obj.SetParent(SingletonMonoBehaviour<GameManager>.Instance.EnemyBulletParent.transform);
			obj.localPosition = transform.localPosition;
			obj.localScale = transform.localScale;

			Destroy(gameObject);
		}

		base.Update();
	}
}
