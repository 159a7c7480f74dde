/*
 * Drives a two-phase boss. It enters from StartPos toward TargetPos over the first StartFrame
 * frames, then bobs vertically and fires its wing and gun shot points. While the tail part exists,
 * it also repeats a tail sequence that Update steps by hand. Phase 0 ends when life falls below
 * NextStateLife or the tail is gone; phase 1 re-centres the boss, breaks off destroyParts and
 * fires the head shot point. TailAttack shares sinMoveFlag, tailAttackCount and tailAttackRoutine
 * with Update, and Boss03Tail.SetBossMove calls SetBeamMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss03 : EnemyManager {
    private readonly Vector3 StartPos = new Vector3(-430, -300, 0);
    private readonly Vector3 TargetPos = new Vector3(200, 0, 0);
    private readonly Vector3 BeamMove = new Vector3(80, 0, 0);
    private const int StartFrame = 240;
    private const int NextStateLife = 5000;
    [SerializeField]
    private Animator tailAnimetor;
    [SerializeField]
    private Animator[] subWingAnimetor = new Animator[2];
    [SerializeField]
    private MoveEffect[] moveEffectArray = new MoveEffect[2];
    [SerializeField]
    private ShotPoint[] shotPointWingArray = new ShotPoint[2];
    [SerializeField]
    private ShotPoint[] shotPointGunArray = new ShotPoint[2];
    [SerializeField]
    private List<SpriteRenderer> partsSprites = new List<SpriteRenderer>();
    [SerializeField]
    private ShotPoint shotPointHead;
    [SerializeField]
    private EnemyManager tailParts;
    [SerializeField]
    private EnemyManager[] destroyParts = new EnemyManager[2];
    private int tailAttackCount;
    private bool sinMoveFlag;
    private int sinMoveCount;
    private int stateNum;
    IEnumerator tailAttackRoutine;
    
	protected override void Start () {
        // 画面外への移動
        this.transform.localPosition = StartPos;

        // 移動の追加
        this.gameObject.AddComponent<Tween>().SetTarget(Tween.MoveType.SlowToSlow, TargetPos, StartFrame);

        // バーニア先頭エフェクトの設定
        for (int i = 0; i < moveEffectArray.Length; i++) {
            if (moveEffectArray[i])
                moveEffectArray[i].SetEffect(200);
        }

        // 上下移動の有効化
        sinMoveFlag = true;

        // 継承元処理
		base.Start();
	}
	
	protected override void Update () {
        bool startFlag = count >= StartFrame;

        // Bossの基本動作
		if (life > 0) {
            // 開始フレームが経過後?
            if (startFlag) {
                // 待機状態でなければ
                if (!waitFlag) {
                    if (sinMoveFlag) {
                        // Each frame adds a sine-shaped step, so the position itself oscillates.
                        // In phase 0 a step is at most 0.35 and the period is 2π·120 ≈ 754 frames;
                        // in phase 1 a step is at most 0.75 and the period is about 314 frames.
                        // The −π/2 offset makes the first step sin(−π/2) = −1, a full step
                        // downward.
                        Vector3 move;
                        if (stateNum == 0) {
                            move = Mathf.Sin(sinMoveCount / 120f - Mathf.PI / 2f) * 0.35f * Vector3.up;
                        }
                        else {
                            move = Mathf.Sin(sinMoveCount / 50f - Mathf.PI / 2f) * 0.75f * Vector3.up;
                        }
                        this.transform.localPosition += move;
                        sinMoveCount++;
                    }

                    // ショット
                    for (int i = 0; i < shotPointWingArray.Length; i++) {
                        if (shotPointWingArray[i])
                            shotPointWingArray[i].Shoot();
                    }
                    for (int i = 0; i < shotPointGunArray.Length; i++) {
                        if (shotPointGunArray[i])
                            shotPointGunArray[i].Shoot();
                    }
                }
                // 尻尾付けっぱの固定処理
                if (tailParts) {
                    // コルーチンの開始
                    if (tailAttackCount == StartFrame) {
                        // The tail sequence starts only when tailAttackCount reaches StartFrame
                        // and no sequence is running; the coroutine resets the counter to 0 at its
                        // end, so it repeats every cycle while the tail exists.
                        if (tailAttackRoutine == null)
                            tailAttackRoutine = TailAttack();
                    }
                    // The counter keeps rising past StartFrame while the sequence runs, so it
                    // cannot match again until TailAttack resets it. Stepping below sits outside
                    // this tail check, so a running sequence still finishes after the tail is
                    // destroyed.
                    tailAttackCount++;
                }
                // コルーチンの実行
                if (tailAttackRoutine != null) {
                    // The iterator is stepped by hand once per Update, so every yield in TailAttack
                    // is exactly one boss frame and pauses while this branch is skipped.
                    tailAttackRoutine.MoveNext();
                }

                // 現在の状態で判別
                if (stateNum == 0) {
                    // 一定値HPをを下回ったら、もしくは尻尾が無くなったら
                    if (life < NextStateLife || !tailParts) {
                        // The Tween that GetComponent returns, from the entry move or a tail
                        // drift, is destroyed before the new 120-frame move back to TargetPos is
                        // added.
                        Tween t = this.gameObject.GetComponent<Tween>();
                        if (t)
                            Destroy(t);
                        // 移動の追加
                        this.gameObject.AddComponent<Tween>().SetTarget(Tween.MoveType.FastToSlow, TargetPos, 120);

                        // Setting stateNum to 1 makes this block run only once. Zeroing
                        // sinMoveCount starts the faster phase-1 bob from its first step.
                        stateNum = 1;
                        sinMoveCount = 0;

                        SetWait(120);

                        // エフェクトの生成
                        SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(transform.position, EffectManager.ExplosionSize.Large);
                    }
                }
                else if (!waitFlag) {
                    // ビーム弾
                    shotPointHead.Shoot();

                    // 部位破壊処理
                    for (int i = 0; i < destroyParts.Length; i++) {
                        // Runs on every phase-1 frame that is not waiting. Each part still
                        // referenced drops an item with its ItemNum at its position, then has
                        // DestroyAction called.
                        if (destroyParts[i]) {
                            SingletonMonoBehaviour<GameManager>.Instance.CreateItem(destroyParts[i].transform.position, destroyParts[i].ItemNum);
                            destroyParts[i].DestroyAction();
                        }
                    }

                    // 翼のアニメーション
                    for (int i = 0; i < subWingAnimetor.Length; i++) {
                        // Animators are advanced by hand with Time.fixedDeltaTime, once per
                        // Update. Wing motion pauses whenever this branch is skipped: in phase 0,
                        // while waiting, or at life 0.
                        if (subWingAnimetor[i])
                            subWingAnimetor[i].Update(Time.fixedDeltaTime);
                    }
                }

                // 尻尾のアニメーション
                if (tailAnimetor)
                    tailAnimetor.Update(Time.fixedDeltaTime);
            }
        }

        // 部位の色合わせ
        for (int i = 0; i < partsSprites.Count; i++) {
            // Runs at any life and in either phase, so part sprites copy the body colour every
            // frame, even after death.
            if (partsSprites[i])
                partsSprites[i].color = sprite.color;
        }

        // 継承元
        base.Update();
	}

    /// <summary>
    /// Each yield is one boss frame. The first frame adds a 600-frame drift of −80 in x, and Attack
    /// triggers after 601 yields. Bobbing stops 180 yields later for the final 240; after 1021
    /// yields, bobbing resumes and both the counter and the routine reference are cleared.
    /// </summary>
    IEnumerator TailAttack() {
        // 移動量の追加
        Tween tween = gameObject.AddComponent<Tween>();
        Vector3 move = Vector3.zero;
        move.x = -BeamMove.x;
        tween.SetDistance(Tween.MoveType.Constant, move, 600);
        yield return null;

        for (int i = 0; i < 600; i++) {
            yield return null;
        }

        // アニメーション開始
        if (tailAnimetor)
            tailAnimetor.SetTrigger("Attack");

        for (int i = 0; i < 180; i++) {
            yield return null;
        }

        // 上下移動を止める
        sinMoveFlag = false;

        // もう一度移動し直し
        for (int i = 0; i < StartFrame; i++) {
            yield return null;
        }
        // sinMoveCount was not reset, so bobbing resumes at the phase where it stopped.
        sinMoveFlag = true;
        tailAttackCount = 0;
        tailAttackRoutine = null;
    }

    /// <summary>
    /// Bossをビームで殺したときの動作
    /// </summary>
    public override void DestroyAction() {
        // 自機弾、敵弾の消滅
        SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemyBullet();

        // 敵ショット発生源の消滅
        SingletonMonoBehaviour<GameManager>.Instance.StopAllEnemyShotPoint();

        // 爆発のコライダの消滅
        if (col)
            col.enabled = false;
    }

    protected override void DeadMotionEnd() {
        SetGameClear();
    }

    public void SetBeamMove() {
        // 移動を追加
        Tween tween = this.gameObject.AddComponent<Tween>();
        // Keeps the current y and returns only x to TargetPos.x over 200 frames, undoing the tail
        // drift.
        Vector3 target = this.transform.localPosition;
        target.x = TargetPos.x;
        tween.SetTarget(Tween.MoveType.FastToSlow, target, 200);
    }
}
