/*
 * Player bomb that grows to a size set by its item count, and sets its lifetime from the same
 * level in Start. While growing it leaves burst sprites and expanding rings with a sound. Each
 * LateUpdate it destroys the enemy bullets it overlaps.
 */
using UnityEngine;

public class Bomb : Bullet {
	public const int OneLevelItemNum = 8;
	public const int MaxLevel = 5;

	const float BaseScale = 2f;
	const int DeadTime = 20;

	[SerializeField] SimpleSpriteAnime bombEffect;
	[SerializeField] CircleDraw circleDraw;

	Collider2D col;

	float limitScale = 0f;
	float addScale = 0f;

	public int itemCount = 0;

	protected override void Start() {
		base.Start();

		hitDeath = false;

		col = GetComponent<Collider2D>();

		// Every 8 items adds a level, capped at 5: 20 items give level 3, a deadTime of 60, a
		// limitScale of 6 and growth of 0.3 per frame.
		int level = itemCount / OneLevelItemNum + 1;
		if(level > MaxLevel) {
			level = MaxLevel;
		}
		deadTime = DeadTime * level;

		limitScale = level * BaseScale;
		addScale = limitScale / DeadTime;

		return;
	}

	protected override void Update() {
		// Set before base.Update so that LateUpdate only acts on frames where Update ran.
		isEnterUpdate = true;

		base.Update();

		//拡大
		Vector3 scale = transform.localScale;
		scale.x += addScale;
		scale.y += addScale;

		if(scale.x > limitScale) {
			scale.x = scale.y = limitScale;
		}
		transform.localScale = scale;

		// count comes from Bullet, so a burst appears every 4 frames and a ring every 8.
		if(count % 4 == 0) {
			Transform tmp = Instantiate(bombEffect).transform;
			tmp.SetParent(SingletonMonoBehaviour<EffectManager>.Instance.transform);
			tmp.localPosition = Common.GetRandomVector(scale.x * 16f, (scale.x - 1) * 16f) + transform.localPosition;
			tmp.localScale = Vector3.one;
			tmp.localEulerAngles = Vector3.zero;
		}

		if(count % 8 == 0) {
			Transform tmp = Instantiate(circleDraw).transform;
			tmp.SetParent(SingletonMonoBehaviour<EffectManager>.Instance.transform);
			tmp.localPosition = transform.localPosition;
			tmp.localEulerAngles = Vector3.zero;

			GameObjectAnime anim = tmp.GetComponent<GameObjectAnime>();

			anim.endTime = DeadTime;
			anim.limitScale = (Vector3.one * 16f) * limitScale;

			//サウンド
			SingletonMonoBehaviour<SeManager>.Instance.Play(SeManager.SeType.BombWave);
		}

		return;
	}

	private void LateUpdate() {
		//消去が終わった（自身より後でUpdateを呼ばせるため）
		if(!isEnterUpdate) {
			return;
		}
		isEnterUpdate = false;

		//判定を縮小して判定する
		if(col) {
			// The filter and buffer are shared through Common, so the layer mask is set again on
			// each use.
			Common.filter.SetLayerMask(1 << LayerMask.NameToLayer("EnemyBullet"));

			Common.arrayWork.Initialize();
			int num = col.OverlapCollider(Common.filter, Common.arrayWork);
			for(int i = 0; i < num; i++) {
				var bullet = Common.arrayWork[i].GetComponent<Bullet>();
				// Only bullets marked hitDeath are removed, and SetDestroyObj leaves their destroy
				// effect.
				if(bullet && bullet.hitDeath) {
					Destroy(Common.arrayWork[i].gameObject);
					bullet.SetDestroyObj();
				}
			}
		}
	}
}
