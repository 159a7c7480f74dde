/*
 * Base enemy behaviour. Each frame it moves along its right vector scaled by speed and x scale,
 * tints the sprite on hits or at low life, can turn toward the player, and zeroes its life after
 * MaxExistFrame frames. LateUpdate runs only after an Update in the same frame: it checks overlaps
 * with PlayerBullet colliders, subtracts damage, adds score, and on a kill calls DestroyAction and
 * drops items. Death either destroys at once or, with a positive destroyTime, runs DeadMotion
 * first. Subclasses extend it through the virtual Start, Update, DestroyAction, HitAction,
 * PlayerHit, DeadMotion and DeadMotionEnd.
 */
using UnityEngine;

public class EnemyManager : BaseGameObject
{
    private static Color HitColor = new Color(0.5f, 0.5f, 1.0f, 1f);
	private static Color DyingColor = new Color(1.0f, 0.5f, 0.5f, 1f);

    /// <summary>
    /// Once count reaches this many frames, life and itemNum are set to 0, so the enemy dies
    /// without drops.
    /// </summary>
    protected const int MaxExistFrame = 21600;//一定時間で消滅

	public int life;
	public EffectManager.ExplosionSize size;

    private Color defaultColor = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Life threshold for the one-time dying effect in LateUpdate. The effect also needs life below
	/// a quarter of startLife and a startLife of at least 1000.
	/// </summary>
	protected int dyingLife = 300;

	protected int count;
    protected float speed;

    protected Vector3 startPos;

    [SerializeField]
    protected int score;

    [SerializeField]
    protected int itemNum = 0;

	/// <summary>
	/// While true, bullet hits are skipped whenever the player's bomb flag is set.
	/// </summary>
	[SerializeField]
	public bool playerHit = false;//自分の体にプレイヤーの弾がヒットしないように(ボス用)

    /// <summary>
    /// Number of frames DeadMotion runs before final destruction; 0 or less destroys at once on
    /// death.
    /// </summary>
    [SerializeField]
    protected int destroyTime = 0;

    [SerializeField]
    protected bool playerLook = false;
    public int ItemNum
    {
        get { return itemNum; }
    }
    public bool PlayerLook
    {
        get { return playerLook; }
        set { playerLook = value; }
    }

    protected Collider2D col;
    bool hitFlag;
	protected SpriteRenderer sprite;
	protected int destroyCount = 0;
	/// <summary>
	/// Shake offset, applied every sixth death frame with its sign flipped each time, so the enemy
	/// jitters 4 units left and right.
	/// </summary>
	private float deadMove = 4;

	private int startLife = 0;
	public int StartLife
	{
		get
		{
			return startLife;
		}

	}

	/// <summary>
	/// Set by SetWait and cleared when waitCount runs out; this class only counts it down.
	/// </summary>
	protected bool waitFlag = false;
	private int waitCount = 0;

	private bool dyingEffectFlag = false;
	protected bool DyingEffectFlag
	{
		set{ dyingEffectFlag = value; }
	}

    //初回のみ
	virtual protected void Start()
    {
        col = GetComponent<Collider2D>();
        sprite = GetComponent<SpriteRenderer>();

        startPos = transform.localPosition;

        // Life as it stands at Start; the quarter-life blink and the dying effect compare against
        // it.
        startLife = life;

		if (sprite)
		{
			// Keeps the sprite's authored colour so the tint can return to it after a hit or a
			// blink.
			defaultColor = sprite.color;
		}

	}

    //更新
    virtual protected void Update()
    {
        // Marks that Update ran this frame, which LateUpdate requires before checking bullet hits.
        isEnterUpdate = true;

        //死亡
        if(life <= 0)
		{
			// With a positive destroyTime, DeadMotion is called every frame while life stays at or
			// below 0, until it destroys the object itself.
			if(destroyTime <= 0)
			{
				DestroyAction();
			}
			else
			{
				//死亡モーション
				DeadMotion();
			}
		}

		//ダメージを受けた場合は色を変え、瀕死時は赤く点滅
		if (sprite)
		{
			// Only RGB is overwritten, so the sprite's current alpha is kept.
			Color color = sprite.color;
			// The blue hit tint lasts a single frame, because hitFlag is cleared as soon as it is
			// shown.
			if (hitFlag)
			{
				color.r = HitColor.r;
				color.g = HitColor.g;
				color.b = HitColor.b;

				hitFlag = false;
			}
			else if (life < startLife / 4 && count % 12 < 4)
			{
				// Below a quarter of startLife the sprite is red on 4 of every 12 frames; e.g.
				// startLife 400 starts blinking once life is under 100.
				color.r = DyingColor.r;
				color.g = DyingColor.g;
				color.b = DyingColor.b;

			}
			else
			{
				color.r = defaultColor.r;
				color.g = defaultColor.g;
				color.b = defaultColor.b;
			}
			sprite.color = color;
		}

		//待機
		if(waitFlag)
		{
			// The check comes before the decrement, so after SetWait(n), waitFlag is cleared on
			// the (n+1)th Update.
			if(waitCount <= 0)
				waitFlag = false;
			waitCount--;
		}


		//プレイヤーの方向を向く
		if(playerLook)
		{
			Vector3 playerDir = SingletonMonoBehaviour<GameManager>.Instance.Player.transform.position - this.transform.position;
			playerDir = playerDir.normalized;

			// Target rotation points the object's left side at the player and is approached by at
			// most 2 degrees per frame.
			Quaternion rot = Quaternion.FromToRotation(Vector3.left, playerDir);
			this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, rot, 2);
		}

        //前に移動
        this.transform.localPosition += this.transform.right * this.transform.localScale.x * speed;

		// The timeout leaves the actual death to the life check on the next Update, with itemNum 0
		// passed to any item spawning there.
		if (count >= MaxExistFrame)
		{
			itemNum = 0;
			life = 0;
		}

		count++;
    }


    private void LateUpdate()
    {
        //Updateが更新されていなかったら実行しない

        if (isEnterUpdate == false) return;
        // Reset so the next frame needs its own Update before hits are checked again.
        isEnterUpdate = false;

        if (col)
        {
            // The shared filter is set to the PlayerBullet layer on every call, because it is a
            // static reached through Common.
            Common.filter.SetLayerMask(1 << LayerMask.NameToLayer("PlayerBullet"));
            Common.arrayWork.Initialize();

            // hitNum is the number of overlaps written into the buffer, and only those entries are
            // read.
            int hitNum = col.OverlapCollider(Common.filter, Common.arrayWork);
            for (int i = 0; i < hitNum; i++)
            {
                //途中で引き取らないようにガード
                if (enabled == false || gameObject.activeSelf == false || life <= 0)
                    break;

                Bullet bullet = Common.arrayWork[i].GetComponent<Bullet>();
                if (bullet)
                {
                    //プレイヤーがボムを使用している時は当たらない
                    if (playerHit == false || SingletonMonoBehaviour<GameManager>.Instance.Player.GetBombFlag() == false)
                    {
                        //貫通弾か
                        if (bullet.hitDeath == true)
                        {
                            // Bullets with hitDeath are destroyed on contact; others stay and keep
                            // overlapping.
                            Destroy(Common.arrayWork[i].gameObject);
                        }

                        //爆風などの生成
                        GameObject destroyObj = bullet.SetDestroyObj();
                        if (destroyObj)
                        {
                            // Angle in radians of the vector from the bullet to this enemy, turned
                            // into a z rotation in degrees for the blast object.
                            float rad = Mathf.Atan2(this.transform.position.y - bullet.transform.localPosition.y,
                                                    this.transform.position.x - bullet.transform.localPosition.x);
                            destroyObj.transform.eulerAngles = rad * Mathf.Rad2Deg * Vector3.forward;
                        }

                        //ダメージ
                        life -= bullet.damage;

                        hitFlag = true;

                        // Each hit adds a flat 10 points, separate from the kill score below.
                        SingletonMonoBehaviour<GameManager>.Instance.AddScore(10);

                        HitAction();

						// Fires once per enemy, only if it started with at least 1000 life; e.g.
						// startLife 2000 triggers at life 300 or less, since that is also under
						// 500.
						if (dyingEffectFlag == false && StartLife >= 1000 && life <= dyingLife && life < startLife/4)
						{
							SingletonMonoBehaviour<SeManager>.Instance.Play(SeManager.SeType.EnemyDying);
							SingletonMonoBehaviour<EffectManager>.Instance.CreateDyingEffect(transform.position, this.size, 5);
							dyingEffectFlag = true;
						}

                        // Unity defers Destroy to the end of the frame, so transform.position is
                        // still readable for the item, score and count calls after DestroyAction.
                        if (life <= 0)
                        {

                            DestroyAction();

                            //アイテムの生成
                            SingletonMonoBehaviour<GameManager>.Instance.CreateItem(this.transform.position, itemNum);

                            //スコアの加算
                            SingletonMonoBehaviour<GameManager>.Instance.AddScore(score);

							//破壊した数をプラス
                            SingletonMonoBehaviour<GameManager>.Instance.AddEnemyDestroyCount(this.transform.position, 1);
                        }
                    }
                }

            }
        }
    }

	/// <summary>
	/// クリアフラグをセット
	/// </summary>
	protected void SetGameClear()
    {
        // In challenge mode the clear flag is left unchanged.
        if (GameManager.ChallengeFlag == false)
        {
            //破壊時に全滅チェックのため
            SingletonMonoBehaviour<GameManager>.Instance.GameClear = true;
        }
    }

	/// <summary>
	/// 破壊時のアクション(エフェクト表示など)
	/// </summary>
	virtual public void DestroyAction()
    {
        //爆風エフェクトを生成
        SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(transform.position, size);

		Destroy(this.gameObject);
    }

	/// <summary>
	/// プレイヤーが自分にぶついかった時のアクション
	/// </summary>
    public virtual void PlayerHit()
	{
		
	}

    /// <summary>
    /// 自分が弾にぶついた時
    /// </summary>
    virtual public void HitAction()
    {

    }


	//死亡モーション
	virtual protected void DeadMotion()
	{
		// Slow spin scaled by y scale, so an enemy with negative y scale spins the other way.
		if (sprite)
			transform.localEulerAngles += Vector3.forward * 0.1f * transform.localScale.y;

		//6フレームに一度爆破
		if (destroyCount % 6 == 0)
		{
			// Every sixth frame the enemy jitters, drops items at a random offset within ±32, and
			// spawns a small blast four times further out.
			if (sprite)
			{
				transform.localPosition += Vector3.right * deadMove;
				deadMove *= -1;
			}
			const float range = 32;
			Vector3 addPos = new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);

			//アイテム生成
			SingletonMonoBehaviour<GameManager>.Instance.CreateItem(transform.position + addPos, itemNum);
			//爆風生成
			SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(transform.position + addPos * 4.0f, EffectManager.ExplosionSize.Min);

		}

		//一定時間で死亡
		if (destroyCount > destroyTime)
		{
			// Ends on the call where destroyCount reaches destroyTime+1; DeadMotionEnd runs before
			// the final full-size blast and the destruction.
			DeadMotionEnd();
			SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(transform.position, size);
			Destroy(this.gameObject);
		}
		destroyCount++;
	}

	//死亡アニメ終了時に何かするなら
	virtual protected void DeadMotionEnd()
	{

	}
	
	/// <summary>
	/// Starts a wait of time frames, counted down in Update.
	/// </summary>
	protected void SetWait(int time)
	{
		waitCount = time;
		waitFlag = true;
	}
}
