/*
 * Checks that effects appear, act and then destroy themselves within a set number of frames. Under
 * counts the active components of a type below the EffectManager's object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests
{
	static int Under<T>() => EffectManager.Instance.gameObject.GetComponentsInChildren<T>(false).Length;

	[Fact]
	public void ExplosionsAndScorePopUpsPlayOutThenGo()
	{
		Play.Editor();
		EffectManager.Instance.CreateExplosion(Vector3.zero, EffectManager.ExplosionSize.Large);
		Play.Frames(1);
		// A large explosion is made of 8 sprite animations, and its manager is gone within 14
		// frames, before the animations are.
		Assert.Equal(8, Under<SimpleSpriteAnime>());
		Play.Frames(13);
		Assert.Equal(0, Under<ExplosionManager>());
		Play.Until(() => Under<SimpleSpriteAnime>() == 0, 40);

		Scenes.Game.CreateScoreFont(9000, 3, Vector3.zero);
		var popUp = (FontEffect)Object.FindObjectOfType(typeof(FontEffect));
		Play.Frames(1);
		Assert.Equal("9000", popUp.font.text);
		Assert.Equal("3HIT", Menus.Field<AsciiFontManager>(popUp, "fontHit").text);
		// Making the pop-up also adds its score.
		Assert.Equal(9000, GameManager.GameScore);
		Play.Until(() => !popUp, 80);
	}

	[Fact]
	public void ChargesDebrisAndAfterimagesComeAndGo()
	{
		Play.Stage(5);
		// With the collider off, the player lives through stage 5 while its debris is watched.
		Scenes.Player.SetColliderEnable(false);
		Play.Until(() => Object.FindObjectOfType(typeof(BlowEffect)), 40);
		var debris = (BlowEffect)Object.FindObjectOfType(typeof(BlowEffect));
		Vector3 from = debris.transform.localPosition;
		Play.Frames(10);
		Assert.True(debris.transform.localPosition.x > from.x);
		Play.Until(() => !debris, 120);

		var charge = Object.Instantiate(Scenes.Prefabs["ChargeEffect"]);
		Play.Frames(10);
		Assert.True(charge.transform.childCount > 0);
		Play.Until(() => !charge, 60);

		Play.Spawn("Enemy15", 300, 0);
		Play.Frames(10);
		var images = Object.FindObjectsOfType<AfterimageItem>();
		Assert.NotEmpty(images);
		Play.Until(() => images.All(i => !i), 20);
	}
}
