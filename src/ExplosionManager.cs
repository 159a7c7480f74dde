/*
 * Plays a sound on Start, then spawns bursts of sprite animations around its position, each with a
 * random frame span and rotation. Every span frames it creates onceNum animations within range. It
 * doubles range after each burst and destroys itself after num bursts.
 */
using UnityEngine;

public class ExplosionManager : BaseGameObject
{
	[SerializeField]
	private int onceNum = 10;			//一度に出す回数
	[SerializeField]
	private int num = 1;
	[SerializeField]
	private int span = 6;				//何フレームごとに爆発エフェクトを発生させるか

	[SerializeField]
	[Range(0, 360)]
	private float range = 32;

	[SerializeField]
	private SeManager.SeType seType;

	private int count = 0;

	private int numCount = 0;

	[SerializeField]
	private SimpleSpriteAnime spriteAnime = null;

	void Start()
	{
		SingletonMonoBehaviour<SeManager>.Instance.Play(seType);
	}

	void Update()
	{
		// count starts at 0, so the first burst comes on the first Update; with span 6 and num 3,
		// bursts happen at counts 0, 6 and 12.
		if(count % span == 0)
		{
			for(int i = 0; i < onceNum; i++)
			{
				if (spriteAnime)
				{
					SimpleSpriteAnime anime = Instantiate(spriteAnime);
                    anime.span = Random.Range(1, 6);
					anime.transform.localPosition = (Common.GetRandomVector(range, 0) + this.transform.localPosition);
					anime.transform.parent = this.transform.parent;
					// Random.Range with ints excludes the upper bound, so the rotation is 0, 90,
					// 180 or 270 degrees.
					anime.transform.localEulerAngles = Vector3.forward * Random.Range(0, 4) * 90;
				}
			}
			// The radius doubles per burst, e.g. 32, 64, 128, so each ring spreads wider.
			range *= 2;
			numCount++;
			if (numCount >= num)
			{
				GameObject.Destroy(this.gameObject);
			}
		}

		count++;

	}
}
