using UnityEngine;

/// <summary>
/// What a stage hands the player. SetMove puts it at the given position.
/// </summary>
public class PlayerController : MonoBehaviour {
	public void SetMove(Vector3 pos) {
		transform.localPosition = pos;
	}
}
