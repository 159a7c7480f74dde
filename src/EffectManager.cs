using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates explosions and sprite animations; the effects are parented under this object.
/// </summary>
public class EffectManager : SingletonMonoBehaviour<EffectManager> {
	public enum ExplosionSize {
		Min,
		Small,
		Middle,
		Large,
		Boss,
	}

	//瀕死時の爆発を散らす範囲
	const float DyingRange = 32f;

	/// <summary>
	/// Indexed by ExplosionSize.
	/// </summary>
	[SerializeField] List<ExplosionManager> explosionList = new List<ExplosionManager>();

	/// <summary>
	/// Indexed by the id CreateSimpleAnime takes.
	/// </summary>
	[SerializeField] List<SimpleSpriteAnime> simpleAnimeList = new List<SimpleSpriteAnime>();

	public void CreateExplosion(Vector3 pos, ExplosionSize size) {
		ExplosionManager obj = Instantiate(explosionList[(int)size]);
		obj.transform.SetParent(transform);
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// num explosions of the size, scattered around pos.
	/// </summary>
	public void CreateDyingEffect(Vector3 pos, ExplosionSize size, int num) {
		for (int i = 0; i < num; i++) {
			CreateExplosion(Common.GetRandomVector(DyingRange) + pos, size);
		}
	}

	public void CreateSimpleAnime(Vector3 pos, int id) {
		SimpleSpriteAnime obj = Instantiate(simpleAnimeList[id]);
		obj.transform.SetParent(transform);
		obj.transform.localPosition = pos;
	}
}
