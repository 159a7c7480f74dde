/*
 * Spins its object 4 degrees a frame about the world z axis.
 */
using UnityEngine;

public class BombCreateEffect : BaseGameObject {
	void Start() {
	}

	void Update() {
		transform.eulerAngles += Vector3.forward * 4f;
	}
}
