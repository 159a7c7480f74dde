/*
 * A Bullet that stays on its creator's position and widens by speed each frame, up to 1280. After
 * endTime, it turns off its collider and shrinks in height until it is destroyed.
 */
using UnityEngine;

public class Beam : Bullet
{
	[SerializeField]
	private int endTime;

	[SerializeField]
	private Collider2D col;

	protected override void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();

		if (CreaterObj)
		{
			transform.position = CreaterObj.transform.position;
		}

		if (sprite)
		{
			Vector2 size = sprite.size;
			size.x += speed;

			// 横幅は画面幅に固定
			float v = 1280.0f;
			if(size.x > v)
			{
				size.x = v;
			}

			// count is inherited from Bullet, and endTime is compared against it to start the
			// fade-out.
			if (count >= endTime)
			{
				if(col && col.enabled)
				{
					col.enabled = false;
				}

				// 減少
				size.y -= 2.0f;

				// Height drops by 2 per frame, so a beam 20 units tall disappears 10 frames after
				// endTime.
				if (size.y <= 0)
				{
					Destroy(gameObject);
				}
			}
			sprite.size = size;
		}
	}
}
