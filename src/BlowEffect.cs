/*
 * Shows a random sprite from its list and slides it 500 to 1000 units along x with a fast-to-slow
 * Tween over 120. It also spins one random way every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlowEffect : BaseGameObject {
	const float RotSpeed = 5f;

	[SerializeField] SpriteRenderer sprite;
	[SerializeField] List<Sprite> spriteList = new List<Sprite>();

	float rotDir = 0f;

	void Start() {
		// Without a sprite no Tween is added and rotDir stays 0, so the object never spins.
		if(sprite) {
			sprite.sprite = spriteList[Random.Range(0, spriteList.Count)];

			//回転方向
			rotDir = (Random.Range(0, 2) == 0) ? 1f : -1f;

			Tween tween = gameObject.AddComponent<Tween>();

			Vector3 dis = Vector3.zero;
			dis.x = Random.Range(500f, 1000f);
			tween.SetDistance(Tween.MoveType.FastToSlow, dis, 120);
		}
	}

	void Update() {
		//回転
		Vector3 angle = transform.localEulerAngles;
		// Turns 5 degrees per frame. rotDir only gives the direction.
		angle.z += rotDir * RotSpeed;
		transform.localEulerAngles = angle;
	}
}
