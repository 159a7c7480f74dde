/*
 * Holds the sprite renderer for one character drawn by AsciiFontManager.
 */
using UnityEngine;

public class AsciiFont : MonoBehaviour
{
	[SerializeField]
	public SpriteRenderer sprite;
}
