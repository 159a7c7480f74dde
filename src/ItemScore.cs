using UnityEngine;

/// <summary>
/// The item an enemy drops under EnemyParent. It drifts by the tween GameManager gives it and is
/// gone after DestroyTime frames; the bomb charger absorbs it, as it does every EnemyManager on the
/// Enemy layer with playerHit.
/// </summary>
public class ItemScore : EnemyManager {
	public const int DestroyTime = 120;

	protected override void Update() {
		base.Update();

		//一定時間で消滅
		if (count >= DestroyTime) {
			Destroy(gameObject);
		}
	}
}
