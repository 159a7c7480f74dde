/*
 * Enemy that pushes inward from wherever it spawns off screen and fires all its guns on every
 * Update from count 120. At count 660 it drifts off diagonally. Its DestroyAction calls
 * DestroyAllEnemyBullet and StopAllEnemyShotPoint on GameManager and disables col, without calling
 * base.DestroyAction.
 */
using UnityEngine;

public class Enemy14 : EnemyManager
{	
	[SerializeField]
	private ShotPoint[] shotPointCannon = new ShotPoint[2];

	[SerializeField]
	private ShotPoint[] shotPoint = new ShotPoint[4];

	private const int MoveEndFrame = 480;

	protected override void Start() {

		Vector3 pushBack = new Vector3 (300, 300, 0);
		Vector3 vector = Vector3.zero;
		// An axis moves only when the spawn lies beyond ±240 in y or ±320 in x. For example, (400,
		// -300) gives an offset of (-300, 300), and an on-screen spawn gives zero.
		if (Mathf.Abs(transform.localPosition.y) > 240) {

			if (transform.localPosition.y <= 0) {
				vector.y = pushBack.y;
			} else {
				vector.y = -pushBack.y;
			}
		}

		if (Mathf.Abs (transform.localPosition.x) > 320) {

			if (transform.localPosition.x <= 0) {
				vector.x = pushBack.x;
			} else {
				vector.x = -pushBack.x;
			}
		}

		gameObject.AddComponent<Tween>().SetDistance(Tween.MoveType.FastToSlow,vector, MoveEndFrame);

		base.Start ();
	}

	protected override void Update()
	{
		if (count >= 120) {
			for (int i = 0; i < shotPointCannon.Length; i++) {
				if (shotPointCannon [i]) {
					shotPointCannon [i].Shoot ();
				}
			}

			//水平4連砲台
			for (int i = 0; i < shotPoint.Length; i++) {
				if (shotPoint [i]) {
					shotPoint [i].Shoot ();
				}
			}
		}
		if (count == MoveEndFrame ) {
			// Added at count 480, the same count used as the entry tween's length.
			gameObject.AddComponent<InvisibleDestory>();
		}
		if( count == 660 )
		{
			Vector3 vector = Vector3.zero;
			Tween tween = gameObject.AddComponent<Tween>();
			float y = 250;
			vector.x = -640;
			// The exit keeps to the current side: at or below y = 0 it heads 250 further down.
			if( transform.localPosition.y <= 0 )
			{
				vector.y = -y;
			}
			else
			{
				vector.y = y;
			}
			tween.SetDistance(Tween.MoveType.SlowToSlow,vector,500);
		}
		base.Update();
	}

	public override void DestroyAction()
	{
		GameManager.Instance.DestroyAllEnemyBullet();
		GameManager.Instance.StopAllEnemyShotPoint ();

		if (col) {
			col.enabled = false;
		}
	}
}
