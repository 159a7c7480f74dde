/*
 * Part that runs its inherited Update and counts down startFrame only while inside the ±320 by
 * ±240 area. When startFrame reaches zero on screen, it fires once and starts its sprite
 * animation. After that, it is destroyed once it has spent more than 60 Updates outside the area.
 */
using UnityEngine;

public class ShipParts : EnemyManager
{
	private const int DestroyTime = 60;

	[SerializeField]
	private ShotPoint shotPoint;
	[SerializeField]
	private SimpleSpriteAnime spriteAnime;

	//動かすタイミング
	[SerializeField]
	private int startFrame;

	private bool inScreen = false;

	private int outScreenCount = 0;

	protected override void Start() {

		base.Start ();
	}

	protected override void Update() {

		//画面チェック
		if (transform.position.x >= -320 && transform.position.y >= -240 && transform.position.x <= 320 && transform.position.y <= 240) {

			//スタートフレームに入ったら動かす
			if (startFrame == 0) {
				
				if (!inScreen) {
					if( shotPoint ){
						shotPoint.Shoot();
					}

					inScreen = true;
				}

				if (spriteAnime) {
					spriteAnime.UpdateFlag = true;
				}
			}

			startFrame--;

			base.Update();
		} else {
			
			if (inScreen) {
				
				if (outScreenCount > DestroyTime ) {
					Destroy (gameObject);
				}

				outScreenCount++;
			}
		}
	}
}
