using UnityEngine;

/// <summary>
/// Boss06's core. It hands itself to its boss, which turns to its block action while the core has
/// been hit lately.
/// </summary>
public class Boss06Core : EnemyShield {
	[SerializeField]
	private Boss06 boss;

	protected override void Start() {
		base.Start();

		if (boss) {
			boss.BossCore = this;
		}
	}

	public bool GetHitFlag() {
		return HitFlag;
	}
}
