using UnityEngine;

/// <summary>
/// Thruster flame, shown for the frames SetEffect gives.
/// </summary>
public class MoveEffect : BaseGameObject {
	SpriteRenderer sprite;
	int count;

	void Awake() {
		sprite = GetComponent<SpriteRenderer>();
	}

	void Update() {
		if (sprite) {
			sprite.enabled = count > 0;
		}
		count--;
	}

	public void SetEffect(int frame) {
		count = frame;
	}
}
