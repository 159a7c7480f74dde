/*
 * A boss part whose destruction lowers the linked boss's life by one, clears enemy bullets, stops
 * enemy shot points and then runs the base DestroyAction.
 */
using UnityEngine;

public class Boss05Parts : EnemyManager {
    [SerializeField]
    private EnemyManager boss;
    protected override void Start() {
        
        base.Start();
    }

    protected override void Update() {
        
        base.Update();
    }

    public override void DestroyAction() {
        if (boss)
            boss.life--;

        // 自機弾、敵弾の消滅
        SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemyBullet();

        // 敵ショット発生源の消滅
        SingletonMonoBehaviour<GameManager>.Instance.StopAllEnemyShotPoint();

        base.DestroyAction();
    }
}
