/*
 * Thrown bomb that carries its charger's item count. When it is destroyed, it sets up the Bomb
 * found on its destroy effect.
 */
using UnityEngine;

public class BombBullet : Bullet {

	public int itemCount = 0;
	[SerializeField] CircleDraw[] circle;
	[System.NonSerialized] public BombCharger bombCharger;

	public override GameObject SetDestroyObj() {
		//ボム
		Bomb obj = base.SetDestroyObj().GetComponent<Bomb>();

		//親をPlayerBulletParentにして消えないようにする
		obj.transform.parent = SingletonMonoBehaviour<GameManager>.Instance.PlayerBulletParent.transform;

		//持たせておいたアイテムの個数を渡す
		obj.itemCount = itemCount;

		//敵死亡を記録
		SingletonMonoBehaviour<GameManager>.Instance.AddEnemyDestroyCount(transform.localPosition, itemCount);

		if(bombCharger) {
			// Lets the charger keep track of the bomb that replaced this bullet.
			bombCharger.bombExist = obj.gameObject;
		}

		return obj.gameObject;
	}

	protected override void Update() {
		base.Update();

		//回転
		float spinAngle = 15;
		// circle needs at least two entries, and both spin 15 degrees a frame.
		circle[0].transform.localEulerAngles += Vector3.forward * spinAngle;
		circle[1].transform.localEulerAngles += Vector3.forward * spinAngle;
	}
}
