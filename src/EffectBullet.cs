using UnityEngine;

/// <summary>
/// Muzzle effect made by ShotPoint. Unless fastFlag is set, ShotPoint hides its bullet and hands it
/// over; the bullet is let go when the animation ends.
/// </summary>
public class EffectBullet : SimpleSpriteAnime {
	public bool fastFlag = false;
	public Bullet bullet;

	protected override void DestroyAction() {
		if (bullet) {
			bullet.gameObject.SetActive(true);
		}
	}
}
