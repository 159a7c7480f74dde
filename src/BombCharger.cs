/*
 * Player's bomb charger. SetBomb starts a charge once count has passed the 120-frame cooldown.
 * While charging, the collider is on and LateUpdate absorbs overlapping enemies into itemCount.
 * Shoot then fires a BombBullet carrying those items and restarts the cooldown. If the charge is
 * instead held past 180 frames with at least 8 items, Update turns it into a stock that CreateBomb
 * later spends on a BombQuick.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombCharger : BaseGameObject {
	int count = 0;

	[SerializeField] BombBullet bombBullet;

	[SerializeField] Collider2D col;
	[SerializeField] GameObject obj;
	[SerializeField] GameObject effect;

	[SerializeField] BombQuick bombQuick;
	[SerializeField] GameObject bombCreateEffect2;

	public bool bombStock = false;         //BombQuickの作成を待機している
	public int itemCount = 0;
	public bool chargeFlag = false;

	//同時存在（BombQuick含む）
	[System.NonSerialized] public GameObject bombExist;

	//チャージエフェクト用
	int bombCreateCount = 0;
	/// <summary>
	/// Item count of the pending stock, reset to 0 once CreateBomb spends it.
	/// </summary>
	int bombCreateItemNum = 0;

	//自爆したときアイテムを撒く時間からチャージエフェクトを止めないための処理
	int bombCreateShotCount = 0;
	public int BombCreateShotCount {
		get { return bombCreateShotCount; }
		set { bombCreateShotCount = value; }
	}

	//チャージ用
	const int BombSetTime = 120;
	public const int BombCreateTime = 180;

	/// <summary>
	/// Indexed by item level: 0 to 7 items give gray, 8 to 15 give yellow, and 32 or more give the
	/// last entry.
	/// </summary>
	public readonly Color[] CircleColorList = new Color[] {
		new Color(0.8f, 0.8f, 0.8f, 1f),
		new Color(1f, 1f, 0f, 1f),
		new Color(1f, 0.5f, 0f, 1f),
		new Color(1f, 0f, 0f, 1f),
		new Color(1f, 0.25f, 1f, 1f),
	};

	List<GameObject> effectList = new List<GameObject>();

	/// <summary>
	/// True while charging and during the cooldown frames after a shot or a stock.
	/// </summary>
	public bool EyeFlag => (chargeFlag || count < BombSetTime);
	/// <summary>
	/// True only on the frame the cooldown ends.
	/// </summary>
	public bool EyeEffectCheck => (count == BombSetTime);

	void Start() {
		// Starting past the cooldown lets the first SetBomb start a charge at once.
		count = BombSetTime + 1;
	}

	void Update() {
		isEnterUpdate = true;

		//カウント
		obj.SetActive(chargeFlag);
		obj.transform.localEulerAngles -= Vector3.forward * 10f;

		col.enabled = chargeFlag;

		// Takes the smaller of the two, so charge progress can't pass bombCreateShotCount.
		int holdCount = bombCreateCount > bombCreateShotCount ? bombCreateShotCount : bombCreateCount;

		//チャージ完了
		if(chargeFlag) {
			//目玉エフェクト
			if(count % 10 == 0) {
				GameObject obj = Instantiate(effect);
				obj.transform.parent = SingletonMonoBehaviour<EffectManager>.Instance.transform;
				obj.transform.position = transform.position;

				//モンスターの大きさから色を求める
				int num = itemCount / Bomb.OneLevelItemNum;
				if(num >= Bomb.MaxLevel) {
					num = Bomb.MaxLevel - 1;
				}

				obj.GetComponent<CircleDraw>().SetColor(CircleColorList[num]);
				obj.SetActive(true);
			}

			//チャージ完了エフェクト
			if((holdCount > BombCreateTime) && (itemCount >= Bomb.OneLevelItemNum)) {
				//数が変わったら
				if(itemCount > bombCreateItemNum) {
					//爆心地ボム生成エフェクト
					SingletonMonoBehaviour<GameManager>.Instance.Player.CreateBombStockEffect();
				}
				bombStock = true;
				chargeFlag = false;

				bombCreateItemNum = itemCount;
				count = 0;
				bombCreateCount = 0;
				// Zeroing holdCount clears the build-up rings below on this same frame.
				holdCount = 0;

				//得点
				SingletonMonoBehaviour<GameManager>.Instance.CreateScoreFont(itemCount * 2000, 0, transform.position);

				itemCount = 0;

				//プレイヤー無敵
				SingletonMonoBehaviour<GameManager>.Instance.Player.SetInvincible();

				//サウンド
				SingletonMonoBehaviour<SeManager>.Instance.Play(SeManager.SeType.Shield01);
			}
			bombCreateCount++;

			//爆心地アイテムが出る場合のエフェクト
			if(bombCreateEffect2 && holdCount != 0 && (holdCount <= 90) && (itemCount >= Bomb.OneLevelItemNum)) {
				int max = 9;
				int span = 90 / max;

				if(holdCount % span == 0) {
					GameObject obj = Instantiate(bombCreateEffect2);
					obj.transform.parent = SingletonMonoBehaviour<GameManager>.Instance.Player.transform;
					obj.transform.localPosition = Vector3.zero;
					obj.SetActive(true);

					effectList.Add(obj);
				}
			}
		}

		//エフェクト消去
		if(holdCount == 0) {
			for(int i = 0; i < effectList.Count; i++) {
				Destroy(effectList[i]);
			}
			effectList.Clear();
		}


		count++;
	}

	public void Shoot() {
		if(chargeFlag) {
			if(itemCount > 0) {
				BombBullet tmp = Instantiate(bombBullet);
				tmp.transform.SetParent(SingletonMonoBehaviour<GameManager>.Instance.PlayerBulletParent.transform);
				// Placed at the charger's world position under PlayerBulletParent, with the
				// charger's world scale and rotation.
				tmp.transform.localPosition = transform.position;
				tmp.transform.localScale = transform.lossyScale;
				tmp.transform.localEulerAngles = transform.eulerAngles;
				tmp.itemCount = itemCount;
				tmp.bombCharger = this;

				bombExist = tmp.gameObject;

				itemCount = 0;
				// Restarts the 120-frame cooldown.
				count = 0;

				//サウンド
				SingletonMonoBehaviour<SeManager>.Instance.Play(SeManager.SeType.BombShot);
			} else {
				//ボム所持なしによる失敗はエフェクトを残す
				count = 80;
			}

			// After the 80 set above, only 40 cooldown frames remain, and EyeFlag stays true
			// during them.
			chargeFlag = false;
		}

		// Runs even when not charging, so any hold progress is dropped.
		bombCreateCount = 0;
	}

	public void SetBomb() {
		// Ignored during the cooldown.
		if(count >= BombSetTime) {
			chargeFlag = true;
		}
	}

	public Color GetCircleColor() {
		//モンスターの大きさから色を求める
		int num = itemCount / Bomb.OneLevelItemNum;
		if(num >= Bomb.MaxLevel) {
			num = Bomb.MaxLevel - 1;
		}
		return CircleColorList[num];
	}

	/// <summary>
	/// Returns the same 0 to 4 bucket as GetCircleColor.
	/// </summary>
	public int GetShieldSpriteId() {
		//モンスターの大きさから色を求める
		int num = itemCount / Bomb.OneLevelItemNum;
		if(num >= Bomb.MaxLevel) {
			num = Bomb.MaxLevel - 1;
		}
		return num;
	}

	//決定ボタン
	public bool CreateBomb(Vector3 pos) {
		// Spends the stock at pos and returns true; with no stock it returns false.
		if(bombStock) {
			//ボム
			BombQuick obj = Instantiate(bombQuick);

			//親をPlayerBulletParentにして消えないようにする
			obj.transform.parent = SingletonMonoBehaviour<GameManager>.Instance.PlayerBulletParent.transform;
			obj.transform.localPosition = pos;

			//持たせておいたアイテムの個数を渡す
			obj.itemCount = bombCreateItemNum;

			bombCreateItemNum = 0;

			bombStock = false;

			return true;
		}
		return false;
	}

	private void LateUpdate() {
		//消去が終わった（自身より後でUpdateを呼ばせるため）
		if(!isEnterUpdate) {
			return;
		}
		isEnterUpdate = false;

		if(col && col.enabled) {
			Common.filter.SetLayerMask(1 << LayerMask.NameToLayer("Enemy"));
			Common.arrayWork.Initialize();
			int num = col.OverlapCollider(Common.filter, Common.arrayWork);

			for(int i = 0; i < num; i++) {
				var enemy = Common.arrayWork[i].GetComponent<EnemyManager>();
				// Only enabled, active enemies with playerHit set are absorbed.
				if(enemy && enemy.enabled && enemy.gameObject.activeSelf && enemy.playerHit) {
					// Each absorbed enemy adds an extend item, an effect and one to itemCount. It
					// also resets hold progress, so a stock needs another 180 clear frames.
					SingletonMonoBehaviour<GameManager>.Instance.AddExtendItemNum();

					//エフェクト生成
					SingletonMonoBehaviour<EffectManager>.Instance.CreateSimpleAnime(enemy.transform.position, 2);

					//消去
					Destroy(enemy.gameObject);

					//量
					itemCount++;

					//チャージエフェクトリセット
					bombCreateCount = 0;

					//サウンド
					SingletonMonoBehaviour<SeManager>.Instance.Play(SeManager.SeType.ItemGet);

					continue;
				}
			}
		}
	}
}
