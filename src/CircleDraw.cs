using UnityEngine;

/// <summary>
/// A ring sprite that the bombs and the charger colour.
/// </summary>
public class CircleDraw : BaseGameObject {
	public void SetColor(Color color) {
		GetComponent<SpriteRenderer>().color = color;
	}
}
