/*
 * Enemy part that shows its explosion on death but only deactivates its object instead of
 * destroying it.
 */
using UnityEngine;

//ボスの子オブジェクトにする
public class EnemyParts : EnemyManager
{
    public override void DestroyAction()
	{
		//爆風エフェクトを生成
		SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(transform.position, size);

        //消さない
        this.gameObject.SetActive(false);
    }
}
