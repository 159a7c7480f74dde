/*
 * Forwards calls to its own shot point and to the linked Boss03, and stops its shot point before
 * running the base DestroyAction.
 */
using UnityEngine;

public class Boss03Tail : EnemyManager {
    [SerializeField]
    private ShotPoint shotPoint;
    [SerializeField]
    private Boss03 boss;

    public void Shoot() {
        if (shotPoint)
            shotPoint.Shoot();
    }

    public void SetBossMove() {
        if (boss)
            boss.SetBeamMove();
    }

    public override void DestroyAction() {
        if (shotPoint)
            shotPoint.Stop();

        base.DestroyAction();
    }
}
