/*
 * Bullet that steps toward the player by a fixed length each frame and slows down near the player.
 * When its lifetime ends it spawns createObj at its own position, and then hands off to the base
 * Bullet update.
 */
using UnityEngine;

public class EnemyBombBullet : Bullet
{
	//指定速度で移動し続ける（プレイヤーに近づいたら減速）

	private const float limitSpeed = 0.5f;

	[SerializeField]
	private float moveDir = 0.25f;

	[SerializeField]
	private GameObject createObj;

	/// <summary>
	/// 初回フレーム処理
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void Update()
	{
        //プレイヤーとの距離を測る
        Vector3 playerDir = SingletonMonoBehaviour<GameManager>.Instance.Player.transform.localPosition - this.transform.localPosition;
		// Within 160 units, speed falls by 0.1 per frame and is clamped at limitSpeed; e.g. 0.65
		// becomes 0.55, then 0.5 and stays there.
		if (playerDir.magnitude <= 160)
		{
			//距離が近かったら減速
			speed -= 0.1f;
            if (speed < limitSpeed)
			{
				speed = limitSpeed;
			}
		}

        // Normalizing and then scaling makes each frame's step exactly moveDir long, whatever the
        // distance to the player.
        playerDir = playerDir.normalized * moveDir;
        this.transform.localPosition += playerDir;

		// A deadTime of -1 turns this off; otherwise createObj is spawned under the enemy parent
		// once count reaches deadTime, before base.Update runs.
		if (deadTime != -1 && count >= deadTime)
		{
			//死亡アニメが有ればそれを生成
			GameObject obj = Instantiate(createObj);
			obj.transform.localPosition = this.transform.localPosition;
			obj.transform.parent = SingletonMonoBehaviour<GameManager>.Instance.EnemyParent.transform;
		}
		base.Update();
	}
}
