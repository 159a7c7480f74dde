/*
 * Bomb spent from a stock. It grows through a GameObjectAnime to a size set by its item count, and
 * each frame it spawns a small effect at a random spot within its scale. In LateUpdate it clears
 * the enemy bullets it overlaps.
 */
using UnityEngine;

public class BombQuick : Bullet {
	const float BaseScale = 100;  //出現時の大きさ
	const int MaxLevel = 4;

	public int itemCount = 0;

	[SerializeField] GameObjectAnime anim;

	Collider2D col;

	protected override void Start() {
		isEnterUpdate = true;

		base.Start();

		hitDeath = false;

		col = GetComponent<Collider2D>();

		//大きさ変更
		int level = itemCount / Bomb.OneLevelItemNum - 1;
		if(level > MaxLevel) {
			level = MaxLevel;
		}

		anim.limitScale.x = BaseScale + level * 75f;
		anim.limitScale.y = BaseScale + level * 75f;
	}

	protected override void Update() {
		base.Update();

		//エフェクト生成
		SingletonMonoBehaviour<EffectManager>.Instance.CreateSimpleAnime(Common.GetRandomVector(transform.localScale.x, 0f) + transform.position, 3);
	}

	private void LateUpdate() {
		//消去が終わった（自身より後でUpdateを呼ばせるため）
		if(!isEnterUpdate) {
			return;
		}
		isEnterUpdate = false;

		//判定を縮小して判定する
		if(col) {
			Common.filter.SetLayerMask(1 << LayerMask.NameToLayer("EnemyBullet"));

			Common.arrayWork.Initialize();
			int num = col.OverlapCollider(Common.filter, Common.arrayWork);
			for(int i = 0; i < num; i++) {
				// Every overlapping bullet gets SetDestroyObj, but only hitDeath bullets are
				// destroyed.
				var bullet = Common.arrayWork[i].GetComponent<Bullet>();
				if(bullet) {
					if(bullet.hitDeath) {
						Destroy(Common.arrayWork[i].gameObject);
					}
					bullet.SetDestroyObj();
				}
			}
		}
	}
}
