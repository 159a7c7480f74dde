/*
 * Runs a boss that alternates block, beam and leg attacks, each an iterator that Update steps by
 * hand once per frame. It breaks whenever life drops below 1000: the collider is disabled, shot
 * points and iterators are stopped, and the first breakParts entry is destroyed. After
 * RestorationFrame frames, Restoration refills life and re-enables the collider. A restoration
 * that finds breakParts empty sets lastFlag, the final phase, where only the sub block shot fires.
 * Each iterator nulls its own field when done so Update can choose again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss06 : EnemyManager {
    private readonly Vector3 ShoulderOffset = new Vector3(0, -10, 0);
    private const float LegActionX = 20.0f;
    private readonly Vector3 BlockPos = new Vector3(150, 0, 0);
    private readonly Color BreakColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
    /// <summary>
    /// Per-frame approach speeds during a beam action: 1.5 while aiming, 0.5 after the shoulder
    /// beam fires.
    /// </summary>
    private const float BeamAimMove = 1.5f;
    private const float BeamShotMove = 0.5f;
    /// <summary>
    /// Actions are chosen when moveCount is a multiple of NextActionFrame − actionSpan: 500
    /// normally, or 440 once Restoration sets actionSpan to 60.
    /// </summary>
    private const int NextActionFrame = 500;
    private const int StartFrame = 100;
    private const int RestorationFrame = 120;
    [SerializeField]
    private List<SpriteRenderer> colorChangeSprite = new List<SpriteRenderer>();
    [SerializeField]
    private List<GameObject> breakParts = new List<GameObject>();
    [SerializeField]
    private ShotPoint shotpointHead;
    [SerializeField]
    private ShotPoint shotpointHeadBlock;
    [SerializeField]
    private ShotPoint shotpointShoulder;
    [SerializeField]
    private ShotPoint shotpointShoulderBlock;
    [SerializeField]
    private ShotPoint shotpointShoulderSub;
    [SerializeField]
    private ShotPoint shotpointShoulderBlockSub;
    [SerializeField]
    private EnemyManager[] legArray = new EnemyManager[2];
    [SerializeField]
    private ShotPoint[] shotPointLeg = new ShotPoint[2];
    private IEnumerator beamAction;
    private IEnumerator blockAction;
    private IEnumerator legAction;
    private Vector3 legTargetPos = new Vector3(0, 0, 0);
    private int moveCount;
    private bool blockFlag;
    private bool lastFlag;
    private int actionSpan;
    private Boss06Core bossCore;
    private float beamMove = 1.0f;
    private int breakCount;

    public Boss06Core BossCore {
        set {
            bossCore = value;
        }
    }

    bool StartState {
        get {
            return (count > StartFrame);
        }
    }

    /// <summary>
    /// Update's break block disables the collider, which keeps the main branch from rerunning, so
    /// each drop below 1000 is handled once until Restoration.
    /// </summary>
    public bool BreakState {
        get {
            return ((life < 1000) && !lastFlag);
        }
    }

    protected override void Start() {
        //  パーツで記録した初期値を保存
        legTargetPos = transform.localPosition;

        blockAction = BlockAction();

        /*  体力設定    */
        dyingLife = 1300;

        base.Start();
    }

    public void Restoration() {
        //    ラスト部位が壊れていた場合は復活しない
        if (lastFlag)
            return;

        //  コルーチンが設定されていなかったらブロック状態に
        if ((beamAction == null) && (blockAction == null) && (legAction == null))
            blockAction = BlockAction();

        //  ブロック開始フレームを詰める
        if (!BreakState)
            actionSpan = 60;

        // The actionSpan check above reads life before this refill. Clearing DyingEffectFlag and
        // re-enabling col lets Update's main branch run again.
        life = StartLife;

        //  本体の当たり判定を再度付ける
        col.enabled = true;

        DyingEffectFlag = false;

        //  部位が無い状態でリスタートしたら最終状態へ
        if (breakParts.Count <= 0) {
            // With no parts left, lastFlag stops both the action cycle and any further break or
            // restoration.
            dyingLife = 300;
            lastFlag = true;
        }
    }

    protected override void Update() {
        // A break disables col, so until Restoration the else-if below counts breakCount to 120
        // instead of running this branch.
        if ((life > 0) && col.enabled) {
            //  一定時間が立っていて、ライフが半分以上残っていて、一定時間以上経過した場合やる動作
            if (!lastFlag && StartState) {
                //  次の行動まで移動フレームの比較
                if (moveCount % (NextActionFrame - actionSpan) == 0) {
                    /*  本体にダメージが入っていて？    */
                    if(bossCore && bossCore.GetHitFlag() && !blockFlag) {
                        // blockFlag is set when a block finishes and cleared when a leg or beam
                        // action starts, so a hit core cannot trigger two blocks in a row.
                        blockAction = BlockAction();
                    }
                    /*  脚に一定値以上近づいたら脚、それ以外ならビームを放つ  */
                    else if (legArray[0] || legArray[1]) {
                        // While a leg remains, a player x above −190 picks the leg attack;
                        // otherwise the beam, which starts only if none is running.
                        if (SingletonMonoBehaviour<GameManager>.Instance.Player.transform.localPosition.x > -190f) {
                            blockFlag = false;
                            legAction = LegAction();
                        }
                        else if (beamAction == null) {
                            blockFlag = false;
                            beamAction = BeamAction();
                        }
                    }
                    else if(beamAction == null) {
                        blockFlag = false;
                        beamAction = BeamAction();
                    }
                }

                //  なにも行動していないなら頭からビームを生成
                if ((blockAction == null) && (count % (400 - actionSpan) == 0)) {
                    // Idle head shot every 400 − actionSpan base frames, skipped while a block
                    // runs.
                    if (shotpointHead)
                        shotpointHead.Shoot();
                }
            }
            //  ラスト部位破壊後なら頭にある照準を合わせて撃ち続ける
            else {
                // Reached in the final phase and before StartState; the sub block shot fires every
                // frame only once no break parts remain.
                if (breakParts.Count <= 0) {
                    if (shotpointShoulderBlockSub)
                        shotpointShoulderBlockSub.Shoot();
                }
            }

            /*  行動のコール  */
            if(beamAction != null)
                beamAction.MoveNext();
            // Each iterator nulls its own field at its end, so a finished action stops being
            // stepped.
            if(blockAction != null)
                blockAction.MoveNext();
            if (legAction != null)
                legAction.MoveNext();

            /* 向いている方向へ移動   */
            if (beamAction != null) {
                // During a beam action, the boss moves beamMove units per frame toward x 100 and
                // the player's y − 10, stopping within 10 units.
                Vector3 target = Vector3.zero;
                target.x = 100f;
                target.y = SingletonMonoBehaviour<GameManager>.Instance.Player.transform.localPosition.y + ShoulderOffset.y;
                Vector3 move = target - transform.position;
                if (move.magnitude > 10.0f)
                    transform.position += move.normalized * beamMove;
            }

            /*  脚を自機の方向に向けて回転   */
            legTargetPos += (transform.localPosition - legTargetPos) / 5.0f;
            // legTargetPos closes a fifth of the gap each frame, so a gap of 50 moves it 10. Legs
            // not locked on the player turn at most 3° per frame toward pointing their left axis
            // along −legTargetPos.
            for (int i = 0; i < legArray.Length; i++) {
                if (legArray[i]) {
                    if (!legArray[i].PlayerLook) {
                        legArray[i].transform.rotation = Quaternion.RotateTowards(legArray[i].transform.rotation, Quaternion.FromToRotation(Vector3.left, -legTargetPos.normalized), 3f);
                    }
                }
            }

            /*  ライフが一定値以下になった時の処理 */
            if (BreakState) {
                /*  体の当たり判定を無効に  */
                col.enabled = false;

                /*  エフェクト  */
                SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(transform.localPosition, EffectManager.ExplosionSize.Large);

                /*  すべてのショットポイントを切る  */
                if (shotpointHead)
                    shotpointHead.Stop();
                if (shotpointHeadBlock)
                    shotpointHeadBlock.Stop();
                if (shotpointShoulder)
                    shotpointShoulder.Stop();
                if (shotpointShoulderBlock)
                    shotpointShoulderBlock.Stop();
                if (shotpointShoulderSub)
                    shotpointShoulderSub.Stop();
                if (shotpointShoulderBlockSub)
                    shotpointShoulderBlockSub.Stop();

                /*  コルーチンを切る    */
                beamAction = null;
                // Dropping the iterators cancels any action mid-way; Restoration starts a new
                // block only when all three are null.
                blockAction = null;
                legAction = null;

                /*  カウンタを初期化    */
                moveCount = 0;
                // actionSpan returns to 0, so the cycle is 500 frames unless Restoration sets it
                // again.
                actionSpan = 0;
                blockFlag = false;

                /*  脚のショットポイントを切って脚を本体に向かせる  */
                for (int i = 0; i < shotPointLeg.Length; i++) {
                    if (legArray[i]) {
                        shotPointLeg[i].Stop();
                        legArray[i].PlayerLook = false;
                    }
                }
                /*  敵の弾をすべて消す  */
                SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemyBullet();

                // Each break drops item 20 at the body and removes breakParts[0], shrinking the
                // list by one until Restoration finds it empty.
                SingletonMonoBehaviour<GameManager>.Instance.CreateItem(transform.position, 20);

                /*  一番最後のパーツの部位破壊を呼び出す */
                if (breakParts[0]) {
                    SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(breakParts[0].transform.position, EffectManager.ExplosionSize.Large);
                    Destroy(breakParts[0]);
                    breakParts.RemoveAt(0);
                }
            }

            /*  一定時間が立っていてる場合はボスを再度補正する   */
            if (StartState)
                Clamp();

            moveCount++;
        }
        //  ブレイク中は一定時間で復活
        else if ((life > 0) && !lastFlag && (++breakCount >= RestorationFrame)) {
            breakCount = 0;
            Restoration();
        }

        base.Update();

        /*  ブレイク状態によって本体と部位の色を変える  */
        if (BreakState) {
            // While broken, the body and listed parts turn BreakColor grey; otherwise the parts
            // copy the body colour.
            for (int i = 0; i < colorChangeSprite.Count; i++) {
                if (sprite)
                    sprite.color = BreakColor;
                if (colorChangeSprite[i])
                    colorChangeSprite[i].color = BreakColor;
            }
        }
        else {
            for (int i = 0; i < colorChangeSprite.Count; i++) {
                if (colorChangeSprite[i])
                    colorChangeSprite[i].color = sprite.color;
            }
        }
    }

    /// <summary>
    /// Fires the shoulder, or the sub shoulder if it is gone, and approaches at 1.5 for 180 frames.
    /// If the shoulder remains, it then pushes 100 units right over 50 frames and slows to 0.5. It
    /// clears itself after 240 more frames, 420 yields in all.
    /// </summary>
    IEnumerator BeamAction() {
        if (shotpointShoulder)
            shotpointShoulder.Shoot();
        else if (shotpointShoulderSub)
            shotpointShoulderSub.Shoot();

        beamMove = BeamAimMove;

        // 次の行動まで待機
        for (int i = 0; i < 180; i++) {
            yield return null;
        }

        // ビームの発射
        if (shotpointShoulder) {
            Tween tween = gameObject.AddComponent<Tween>();
            Vector3 move = Vector3.zero;
            move.x = 100f;
            tween.SetDistance(Tween.MoveType.FastToSlow, move, 50);
            beamMove = BeamShotMove;
        }
        for (int i = 0; i < 120 * 2; i++) {
            yield return null;
        }

        beamAction = null;
    }

    /// <summary>
    /// Moves to BlockPos over 60 frames while the block shoulder fires, starts the head block aim
    /// after 60 yields, then sets blockFlag after 200 more.
    /// </summary>
    IEnumerator BlockAction() {
        // ブロック状態へ移動
        gameObject.AddComponent<Tween>().SetTarget(Tween.MoveType.SlowToFast, BlockPos, 120 / 2);
        if (shotpointShoulderBlock)
            shotpointShoulderBlock.Shoot();
        else
            shotpointShoulderBlockSub.Shoot();
        for (int i = 0; i < 120 / 2; i++) {
            yield return null;
        }
        /*  頭のビームを打ち切っていない可能性があるので照準のみ開始する    */
        if (shotpointHeadBlock)
            shotpointHeadBlock.Shoot();

        for (int i = 0; i < 200; i++) {
            yield return null;
        }

        blockFlag = true;

        blockAction = null;
    }

    /// <summary>
    /// Locks each remaining leg on the player and fires it, then moves toward x 20 and the player's
    /// y over 120 frames. The y move is clamped to ±200, so boss y 0 with player y 350 moves 200.
    /// The legs are released after 360 yields.
    /// </summary>
    IEnumerator LegAction() {
        // 脚を自機の方向に向かせてショット
        for (int i = 0; i < legArray.Length; i++) {
            if (legArray[i]) {
                legArray[i].PlayerLook = true;
                shotPointLeg[i].Shoot();
            }
        }

            // 脚の移動
            Vector3 move = Vector3.zero;
            move.x = LegActionX - transform.localPosition.x;
            move.y = SingletonMonoBehaviour<GameManager>.Instance.Player.transform.localPosition.y - transform.localPosition.y;
            float maxMoveY = 200;
            if (Mathf.Abs(move.y) > maxMoveY) {
                if (move.y > 0)
                    move.y = maxMoveY;
                else
                    move.y = -maxMoveY;
            }
            gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow, move, 60*2);

            // 行動時間
            int span = 60 * 6;
            for (int i = 0; i < span; i++) {
                yield return null;
            }

        for (int i = 0; i < legArray.Length; i++) {
            if (legArray[i]) {
                legArray[i].PlayerLook = false;
            }
        }

        legAction = null;
    }

    /// <summary>
    /// Bossをビームで殺したときの動作
    /// </summary>
    public override void DestroyAction() {
        // 部位の探索
        for (int i = 0; i < breakParts.Count; i++) {
            // Every remaining break part explodes and is destroyed; unlike a break, the list
            // entries are not removed.
            if(breakParts[i]) {
                SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(breakParts[i].transform.position, EffectManager.ExplosionSize.Large);
                Destroy(breakParts[i]);
            }
        }

        // lastFlag blocks both BreakState and Restoration, so no break or restoration follows.
        lastFlag = true;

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

    /// <summary>
    /// Keeps the body within x −256..256 and y −176..176, that is 320 − 64 and 240 − 64.
    /// </summary>
    private void Clamp() {
        float width = 320f;
        float height = 240f;
        float margine_x = 64f;
        float margine_y = 64f;

        Vector2 leftUpPos = new Vector2(-width + margine_x,
                                       -height + margine_y);
        Vector2 rightDownPos = new Vector2(width - margine_x,
                                         height - margine_y);

        Vector3 pos = transform.localPosition;

        pos.x = Mathf.Clamp(pos.x, leftUpPos.x, rightDownPos.x);
        pos.y = Mathf.Clamp(pos.y, leftUpPos.y, rightDownPos.y);

        transform.localPosition = pos;
    }
}
