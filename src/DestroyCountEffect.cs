using UnityEngine;

/// <summary>
/// The combo counter. GameManager places it, sets its text and fades it toward red.
/// </summary>
public class DestroyCountEffect : BaseGameObject {
	public AsciiFontManager font;

	//撃破ごとに色を戻す
	public void Init() {
		font.SetColor(Color.white);
	}
}
