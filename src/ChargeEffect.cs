/*
 * Charge-up effect that lives for endTime frames. Until the last 20 frames, it adds a random
 * sprite at a random offset every span frames. Each frame it pulls every sprite a tenth of the way
 * to its center and removes those within 4 units. OnDestroy removes any sprites left.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChargeEffect : BaseGameObject {
	const int EffectEndTime = 20; //効果終了（エフェクト）

	public int endTime = 60;

	[SerializeField] Sprite[] sprite;
	[SerializeField] int span = 4;
	[SerializeField] float rate = 0.25f;
	[SerializeField] float minRad = 32f;
	[SerializeField] float maxRad = 32f * 3f;

	int count = 0;

	List<GameObject> effectList = new List<GameObject>();

	int slId;

	void Start() {
		slId = SortingLayer.NameToID("Effect");

		// count runs down from endTime to 0.
		count = endTime;
	}

	void Update() {
		//円（おかしい空間）
		if(count > EffectEndTime && ((count % span) == 0)) {
			SpriteRenderer effect = new GameObject("Sprite").AddComponent<SpriteRenderer>();
			effect.sprite = sprite[Random.Range(0, sprite.Length)];
			effect.sortingLayerID = slId;
			effect.transform.parent = transform;
			effect.transform.localPosition = Common.GetRandomVector(rate, maxRad, minRad);

			effectList.Add(effect.gameObject);
		}

		//円（近づいてくる）・消滅
		for(int i = 0; i < effectList.Count; i++) {
			// Closing a tenth of the gap per frame, a sprite 100 units out needs 31 frames to get
			// within 4 units.
			effectList[i].transform.position += (transform.position - effectList[i].transform.position) / 10f;
		}

		for(int i = 0; i < effectList.Count;) {
			if((transform.position - effectList[i].transform.position).magnitude <= 4f) {
				Destroy(effectList[i]);
				effectList.RemoveAt(i);
			} else {
				// i only advances when nothing is removed, so no entry is skipped.
				i++;
			}
		}

		//効果終了
		if(count <= 0) {
			Destroy(gameObject);
		}

		count--;
	}

	private void OnDestroy() {
		//エフェクト消去
		for(int i = 0; i < effectList.Count; i++) {
			Destroy(effectList[i]);
		}
		effectList.Clear();
	}
}
