using UnityEngine;

/// <summary>
/// Removes its object once it leaves the screen.
/// </summary>
public class InvisibleDestory : MonoBehaviour {
	void OnBecameInvisible() {
		Destroy(gameObject);
	}
}
