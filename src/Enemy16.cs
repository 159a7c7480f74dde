/*
 * Snake-like enemy whose head clones itself nine times in Start and moves the clones from its own
 * Update, each segment trailing the one before at a spacing of 16. Segments are linked both ways
 * through prev and next, and only a part with no prev runs the setup and the follow loop.
 * Destroying a segment splits the chain, and the rear piece becomes a new head with reversed
 * turning.
 */
using UnityEngine;

public class Enemy16 : EnemyManager {

	//灰色の慣性部分の描画コンポーネント
	[SerializeField]
	private SpriteRenderer spriteLayer;

	private Enemy16 prev;	//前の慣性部分
	private Enemy16 next;	//次の慣性部分

	private float turnAngle = 3f;
	private const int MaxNum = 10;	//慣性部分の数
	private const float Space = 16.0f;	//慣性部分の間隔
	private const float Speed = 3f;

	protected override void Start()
	{
		if (!prev) {
			
			Vector3 angle = transform.localEulerAngles;
			// The spawn edge picks the heading, and later checks override earlier ones: a spawn at
			// x ≥ 320 and y ≥ 240 faces 270 with turnAngle negated.
			if (transform.localPosition.x >= 320) {
				angle.z = 180;
			}
			if (transform.localPosition.y >= 240) {
				angle.z = 270;
				turnAngle *= -1;
			}
			if (transform.localPosition.y <= -240) {
				angle.z = 90;
			}
			transform.localEulerAngles = angle;

			Enemy16 current = this;
			//灰色の慣性部分を作る
			spriteLayer.sortingOrder = -10;		//一番後ろに移動(この敵だけ、UI作動の前に表示される
			for (int i = 1 ; i < MaxNum ; i++) {
				current.next = Instantiate (this);
				current.next.prev = current;
				current = current.next;
				current.spriteLayer.sortingOrder = -10 + i;
				current.transform.SetParent ( GameManager.Instance.EnemyParent.transform);
				current.transform.localScale = transform.localScale;
				current.transform.localEulerAngles = transform.localEulerAngles;
				float rad = current.prev.transform.localEulerAngles.z * Mathf.Deg2Rad;

				Vector3 pos;
				// The slot lies Space units behind the previous part along its z heading; at 180
				// degrees cos is -1, so the slot is 16 units greater in x.
				pos.x = Mathf.Cos (rad) * -Space + current.prev.transform.position.x;
				pos.y = Mathf.Sin (rad) * -Space + current.prev.transform.position.y;
				pos.z = 0f;
				current.transform.localPosition = pos;
			}

			speed = Speed;
		}
		
		base.Start ();
	}

	protected override void Update()
	{
		//慣性部分の動きを処理する
		if (!prev) {
			
			Enemy16 current = next;
			for (int i = 1 ; i < MaxNum ; i++) {

				if (!current) {
					break;
				}

				float rad = current.prev.transform.localEulerAngles.z * Mathf.Deg2Rad;
				Vector3 pos;
				pos.x = Mathf.Cos (rad) * -Space + current.prev.transform.position.x;
				pos.y = Mathf.Sin (rad) * -Space + current.prev.transform.position.y;
				pos.z = 0f;

				// Each segment turns at most 6 degrees per Update toward aligning its left axis
				// with the vector from its slot to itself. It also moves a fifth of the remaining
				// gap, leaving 80% of it after each Update.
				Vector3 dir = (current.transform.position - pos).normalized;
				Quaternion newDir = Quaternion.FromToRotation (Vector3.left, dir);
				current.transform.rotation = Quaternion.RotateTowards (current.transform.rotation, newDir, 6f);
				current.transform.localPosition += (pos - current.transform.localPosition) / 5;

				current = current.next;
			}

			// The head steers by turnAngle degrees per frame only between frames 120 and 540.
			if (count >= 120 && count < 540) {
				transform.localEulerAngles += Vector3.forward * turnAngle;
			}
		}

		base.Update ();
	}

	public override void DestroyAction() {
		if (prev) {
			prev.next = null;
		}
		if (next) {
			next.speed = Speed;
			Enemy16 current = prev;
			float headTurnAngle = turnAngle;
			// Walks prev links for up to MaxNum steps and keeps the turnAngle of the frontmost
			// part reached. When there is no prev, the loop ends at once and this part's own value
			// is used; the new head then turns the opposite way.
			for (int i = 0; i < MaxNum; i++) {
				if (!current) {
					break;
				}
				headTurnAngle = current.turnAngle;
				current = current.prev;
			}
			next.turnAngle = headTurnAngle * -1;
			next.prev = null;
		}

		base.DestroyAction();
	}
}
