/*
 * Once EnemyCreater reports EndFlag, this clears the stage and destroys itself, either on a
 * timeout or when CheckEnemyNum(1) is true.
 */
using UnityEngine;

public class Boss04 : EnemyManager {
    [SerializeField]
    private EnemyCreater enemyCreater;
    [SerializeField]
    private int endFrame = 120;
    private int endCount;

	protected override void Start () {
        //  継承元
		base.Start ();
	}
	
	protected override void Update () {
        // 生成が終わっているか
        if (enemyCreater.EndFlag) {
            // endCount rises after this test, so with endFrame 120 the timeout fires on the 121st
            // frame after EndFlag.
            if (endCount == endFrame || SingletonMonoBehaviour<GameManager>.Instance.CheckEnemyNum(1)) {
                SetGameClear();
                Destroy(this.gameObject);
            }
            endCount++;
        }
        base.Update();
	}
}
