/*
 * Shield enemy that drops an item on every other hit and keeps HitFlag true for 120 Updates after
 * its latest hit.
 */
using UnityEngine;

public class EnemyShield : EnemyManager {

	//リセットフレーム数
	private const int HitFlagResetFrame = 120;

	//撃たれた回数
	private int hitCount = 0;

	//フレーム
	private int hitFlagResetCount;

	private bool hitFlagBoss;

	//フラグの取得／設定
	public bool HitFlag{
		get{ return hitFlagBoss; }
		set{ hitFlagBoss = value; }
	}

	protected override void Start () {
		
		base.Start ();
	}
	
	protected override void Update ()
	{
		//あるタイミングで戻る処理
		if (hitFlagResetCount <= 0) {
			hitFlagBoss = false;
		}

		//フレーム更新
		hitFlagResetCount--;

		base.Update ();
	}

	public override void HitAction(){

		//二回ヒットしたら一回アイテム落とす。
		if (hitCount % 2 == 0) {
			// hitCount is checked before it increments, so the first, third and fifth hits drop
			// items.
			GameManager.Instance.CreateItem (transform.position, 1);
		}

		hitCount++;

		hitFlagBoss = true;
		hitFlagResetCount = HitFlagResetFrame;

	}
}
