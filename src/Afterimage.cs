/*
 * Spawns fading copies of this object's sprite every span frames, each parented under
 * EffectManager and told to live for limit frames.
 */
using UnityEngine;

public class Afterimage : BaseGameObject
{
	[SerializeField]
	private AfterimageItem item;

	[SerializeField]
	private int limit;

	[SerializeField]
	private int span = 1;

	private SpriteRenderer sprite;
	private int count = 0;
	private int sortNum;

	// Start is called before the first frame update
	private void Start()
	{
		if(!sprite)
		{
			sprite = GetComponent<SpriteRenderer>();
		}
	}

	// Update is called once per frame
	private void Update()
	{
		if(sprite)
		{
			// With span 3, copies are made when count is 0, 3, 6 and so on; with the default of 1,
			// a copy is made every frame.
			if (count % span == 0)
			{
				// 残像作成
				var obj = Instantiate(item);

				var sp = obj.GetComponent<SpriteRenderer>();
				sp.sprite = sprite.sprite;
				sp.enabled = sprite.enabled;
				// sortNum rises with each copy, so newer afterimages draw above older ones.
				sp.sortingOrder = sortNum;
				sortNum++;

				obj.transform.position = transform.position;
				obj.transform.eulerAngles = transform.eulerAngles;
				obj.transform.localScale = transform.localScale;

				obj.transform.parent = EffectManager.Instance.transform;
				
				// Set runs right after Instantiate, before the copy's first Update, so limit is
				// known when fading starts.
				obj.Set(limit);
			}
			count++;
		}
	}
}
