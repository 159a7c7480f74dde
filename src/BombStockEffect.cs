/*
 * Spins 6 degrees a frame about local z. SetCircleColor tints every assigned circle and skips
 * empty slots.
 */
using UnityEngine;

public class BombStockEffect : BaseGameObject {
	const float RotSpeed = 6f;

	[SerializeField] CircleDraw[] circles = new CircleDraw[2];

	void Update() {
		transform.localEulerAngles += Vector3.forward * RotSpeed;
	}

	public void SetCircleColor(Color color) {
		for(int i = 0; i < circles.Length; i++) {
			if(circles[i]) {
				circles[i].SetColor(color);
			}
		}
	}
}
