/*
 * Fades its sprite linearly to transparent over limit frames and then destroys itself.
 */
using UnityEngine;

public class AfterimageItem : BaseGameObject
{
	[SerializeField]
	private SpriteRenderer sprite;

	private int count = 0;
	private int limit;

	// Update is called once per frame
	private void Update()
	{
		if(sprite)
		{
			Color c = Color.white;
			// With limit 10, alpha is 1 at count 0 and 0.5 at count 5; at count 10 it is set to 0
			// and the object is destroyed in the same frame.
			c.a = 1.0f - count / (float)limit;
			sprite.color = c;
		}

		if (count >= limit)
		{
			Destroy(this.gameObject);
		}

		count++;
	}

	public void Set(int frame)
	{
		limit = frame;
	}
}
