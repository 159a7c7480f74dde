/*
 * Spawns copies of its first child's ScrollObject during a frame window, spacing them by distance
 * scrolled rather than by time. Each active frame adds the template's move times the manager's
 * scrollRate to an accumulator. A copy is made once either axis of the accumulator reaches
 * spanDis.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BgObjCreater : BaseGameObject {
	[SerializeField] BgManager bgManager;

	[SerializeField] int frame = 0;
	[SerializeField] int endFrame = -1;

	[SerializeField] Vector2 spanDis = new Vector2(1f, 1f);

	[SerializeField] Vector2 randPos = Vector2.zero;
	[SerializeField] float randMoveRate = 0f;
	[SerializeField] bool randFlip = false;

	ScrollObject createObj;

	SortingGroup sortingGroup;

	Vector2 dis = Vector2.zero;

	int count = 0;
	int spriteCount = 0;

	void Start() {
		createObj = transform.GetChild(0).GetComponent<ScrollObject>();
		sortingGroup = GetComponent<SortingGroup>();

		// Starting full lets the first active frame spawn a copy at once.
		dis = spanDis;
	}

	void Update() {
		if(!bgManager) {
			return;
		}

		// With the default endFrame of -1 this window is empty, so nothing spawns.
		if(count >= frame && (count <= endFrame)) {
			bool createFlag = false;
			if(dis.x >= spanDis.x) {
				// Subtracting keeps the remainder, so a span of 1 with 0.25 scrolled per frame
				// spawns every 4 frames.
				dis.x -= spanDis.x;
				createFlag = true;
			}
			if(dis.y >= spanDis.y) {
				dis.y -= spanDis.y;
				createFlag = true;
			}

			if(createFlag) {
				ScrollObject obj = Instantiate(createObj);

				obj.transform.SetParent(bgManager.transform);

				// randPos is the full spread, so 10 gives offsets from -5 to 5 around the creator.
				float rnd_x = randPos.x * 0.5f;
				float rnd_y = randPos.y * 0.5f;

				Vector3 offsetPos;
				offsetPos.x = Random.Range(-rnd_x, rnd_x);
				offsetPos.y = Random.Range(-rnd_y, rnd_y);
				offsetPos.z = 0;

				// This second assignment leaves the copy parented to the creator, so the offset
				// below is local to it.
				obj.transform.parent = transform;

				obj.transform.localPosition = offsetPos;

				//親をアクティブにして初めて子のここでのActiveセットが有効になる
				obj.gameObject.SetActive(true);

				if(randMoveRate > 0f) {
					obj.move *= Random.Range(1f, randMoveRate);
				}

				if(randFlip) {
					obj.GetComponent<SpriteRenderer>().flipX = Random.Range(0, 2) == 0;
				}

				if(sortingGroup) {
					// Each copy gets the next sortingOrder, so later copies draw above earlier
					// ones.
					obj.GetComponent<SpriteRenderer>().sortingOrder = spriteCount;
					spriteCount++;
				}
			}

			dis.x += createObj.move.x * bgManager.scrollRate.x;
			dis.y += createObj.move.y * bgManager.scrollRate.y;
		}

		// count stops advancing once it passes endFrame.
		if(count > endFrame) {
			return;
		}
		count++;
	}
}
