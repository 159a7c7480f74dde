using UnityEngine;

/// <summary>
/// The player's ship. It moves with the stick inside the field, shoots while Shot is held and
/// drives its bomb charger with Bomb: holding charges, releasing fires, and a stocked bomb is used
/// at the ship on the press. The charger counts the frames since the last shot, so a stock only
/// builds up while the ship holds its fire. An enemy bullet or an enemy touching it costs a life, followed by a
/// short invincibility; with no life left it is dead and gone from the field.
/// </summary>
public class PlayerManager : BaseGameObject {
	const float Speed = 4f;
	const float FieldMargin = 16f;
	const int InvincibleFrame = 120;

	public int life;
	public PlayerController playerController;

	[SerializeField] ShotPoint shotPoint;
	[SerializeField] BombCharger bombCharger;
	[SerializeField] BombStockEffect bombStockEffect;

	Collider2D col;
	bool deadFlag;
	int invincibleCount;
	bool bombUsedFlag;              //ボタンを押してストックを使った

	void Start() {
		col = GetComponent<Collider2D>();
		life = GameManager.PlayerLife;
	}

	void Update() {
		//移動
		Vector3 pos = transform.localPosition;
		pos.x += InputController.GetAxis(InputController.Axis.Horizontal) * Speed;
		pos.y += InputController.GetAxis(InputController.Axis.Vertical) * Speed;
		pos.x = Mathf.Clamp(pos.x, -GameManager.GameScreenWidth / 2 + FieldMargin, GameManager.GameScreenWidth / 2 - FieldMargin);
		pos.y = Mathf.Clamp(pos.y, -GameManager.GameScreenHeight / 2 + FieldMargin, GameManager.GameScreenHeight / 2 - FieldMargin);
		transform.localPosition = pos;

		//ショット：撃っている間はボムのストックを作らない
		if (InputController.GetButton(InputController.Button.Shot)) {
			shotPoint.Shoot();
			bombCharger.BombCreateShotCount = 0;
		} else {
			bombCharger.BombCreateShotCount++;
		}

		//ボム：押した時にストックがあれば使い、なければ押している間チャージして離すと撃つ
		if (InputController.GetButtonDown(InputController.Button.Bomb)) {
			bombUsedFlag = bombCharger.CreateBomb(transform.position);
		}
		if (!bombUsedFlag) {
			if (InputController.GetButton(InputController.Button.Bomb)) {
				bombCharger.SetBomb();
			} else if (InputController.GetButtonUp(InputController.Button.Bomb)) {
				bombCharger.Shoot();
			}
		}
		if (!bombCharger.bombStock && bombStockEffect) {
			bombStockEffect.gameObject.SetActive(false);
		}

		if (invincibleCount > 0) {
			invincibleCount--;
		}
	}

	private void LateUpdate() {
		//無敵中は当たらない
		if (!col || !col.enabled || invincibleCount > 0) {
			return;
		}

		Common.filter.SetLayerMask((1 << LayerMask.NameToLayer("EnemyBullet")) | (1 << LayerMask.NameToLayer("Enemy")));
		Common.arrayWork.Initialize();
		int num = col.OverlapCollider(Common.filter, Common.arrayWork);
		for (int i = 0; i < num; i++) {
			Bullet bullet = Common.arrayWork[i].GetComponent<Bullet>();
			EnemyManager enemy = Common.arrayWork[i].GetComponent<EnemyManager>();
			if (bullet) {
				if (bullet.hitDeath) {
					Destroy(bullet.gameObject);
				}
				Damage();
			} else if (enemy && !enemy.playerHit) {
				// Items and other absorbable things (playerHit) are the charger's, and harmless.
				enemy.PlayerHit();
				Damage();
			}
		}
	}

	void Damage() {
		if (invincibleCount > 0) {
			return;
		}

		--life;
		GameManager.DamageFlag = true;
		SeManager.Instance.Play(SeManager.SeType.DamageVoice);
		SetInvincible();

		if (life <= 0) {
			deadFlag = true;
			EffectManager.Instance.CreateExplosion(transform.position, EffectManager.ExplosionSize.Large);
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Revives the ship with a new run's lives (continue, tutorial).
	/// </summary>
	public void Init() {
		life = GameManager.StartPlayerLife + GameManager.AddPlayerLife;
		deadFlag = false;
		gameObject.SetActive(true);
		SetInvincible();
	}

	public bool GetDeadFlag() {
		return deadFlag;
	}

	public bool GetBombFlag() {
		return bombCharger.chargeFlag;
	}

	public bool BombExist() {
		return bombCharger.bombExist;
	}

	public bool GetBombStock() {
		return bombCharger.bombStock;
	}

	public void SetColliderEnable(bool flag) {
		if (col) {
			col.enabled = flag;
		}
	}

	public void SetInvincible() {
		invincibleCount = InvincibleFrame;
	}

	//ボムストックのエフェクトをチャージの色で出す
	public void CreateBombStockEffect() {
		bombStockEffect.gameObject.SetActive(true);
		bombStockEffect.SetCircleColor(bombCharger.GetCircleColor());
	}
}
