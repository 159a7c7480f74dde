/*
 * Runs a boss whose life starts at 2, and each linked Boss05Parts lowers it by one. After 800
 * living frames it steps the gate animators every frame and fires the lasers. Every 200th base
 * count, it opens the bomb gates and fires each front shot whose gun-gate enemy is gone. When the
 * death motion ends, it clears the stage and explodes any leftover enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss05 : EnemyManager {
    [SerializeField]
    private List<Animator> gungateAnime = new List<Animator>();
    [SerializeField]
    private List<Animator> bombgateAnime = new List<Animator>();
    [SerializeField]
    private List<ShotPoint> laserShotPoint = new List<ShotPoint>();
    [SerializeField]
    private List<ShotPoint> frontShotPoint = new List<ShotPoint>();
    [SerializeField]
    private List<GameObject> enemyList = new List<GameObject>();
    private const int StartFrame = 800;
    private int startCount;
    private const int GunGateId = 4;

    protected override void Start() {
        life = 2;
        base.Start();
    }

    protected override void Update() {
        if (life > 0) {
            // startCount only grows while life is above 0, so the 800-frame delay counts living
            // frames only.
            if (startCount >= StartFrame) {
                for (int i = 0; i < gungateAnime.Count; i++) {
                    if (gungateAnime[i]) {
                        gungateAnime[i].Update(Time.fixedDeltaTime);
                    }
                }
                for (int i = 0; i < bombgateAnime.Count; i++) {
                    if (bombgateAnime[i]) {
                        bombgateAnime[i].Update(Time.fixedDeltaTime);
                        // Uses the base count, not startCount, so openings land on multiples of
                        // 200 rather than 200 frames after the delay.
                        if (count % 200 == 0)
                            bombgateAnime[i].SetTrigger("Open");
                    }
                }
                for (int i = 0; i < laserShotPoint.Count; i++) {
                    if (laserShotPoint[i])
                        laserShotPoint[i].Shoot();
                }

                if (count % 200 == 0) {
                    for (int i = 0; i < 2; i++) {
                        // A destroyed GameObject compares as false in Unity, so front shot i fires
                        // only once enemyList[GunGateId + i], index 4 or 5, is gone.
                        if (!enemyList[GunGateId + i]) {
                            if (frontShotPoint[i])
                                frontShotPoint[i].Shoot();
                        }
                    }
                }
            }
            startCount++;
        }

        base.Update();
    }
    protected override void DeadMotionEnd() {
        SetGameClear();
        for (int i = 0; i < enemyList.Count; i++) {
            if (enemyList[i]) {
                SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(enemyList[i].transform.position, EffectManager.ExplosionSize.Middle);
                Destroy(enemyList[i]);
            }
        }

    }

    public override void DestroyAction(){
        // 自機弾、敵弾の消滅
        SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemyBullet();

        // 敵ショット発生源の消滅
        SingletonMonoBehaviour<GameManager>.Instance.StopAllEnemyShotPoint();
    }
}
