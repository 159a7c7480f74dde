/*
 * Base projectile. Start takes its heading from the initial z rotation. Each Update moves it along
 * that heading by speed times localScale.x and adds addSpeed to speed. It is destroyed when its
 * sprite is off-screen or after deadTime frames. A static counter per sorting slot gives each new
 * bullet a higher sortingOrder until InitOrderInLayerNum resets it.
 */
using UnityEngine;

public class Bullet : BaseGameObject {
	/// <summary>
	/// There are two slots, so OrderInLayerId must be 0 or 1.
	/// </summary>
	static int[] OrderInLayerNumArray = new int[2];

	public int damage = 0;

	public float speed = 1f;
	public float addSpeed = 0f;

	/// <summary>
	/// A value of -1 means no time limit.
	/// </summary>
	public int deadTime = -1;

	[SerializeField] int OrderInLayerId = 0;
	[SerializeField] protected SpriteRenderer sprite;

	public float RotSpeed = 0f;

	[SerializeField] protected GameObject destroyEffect;
	[SerializeField] bool angleFlag = false;

	public bool hitDeath = true;

	protected int count = 0;

	protected float angle = 0f;

	GameObject createrObj = null;
	public GameObject CreaterObj {
		get { return createrObj; }
		set { createrObj = value; }
	}

	protected virtual void Start() {
		//SortingGroup
		if(sprite) {
			sprite.sortingOrder = OrderInLayerNumArray[OrderInLayerId];
			OrderInLayerNumArray[OrderInLayerId]++;
		}

		//角度
		angle = transform.localEulerAngles.z;
		if(!angleFlag) {
			// Clears the drawn rotation but keeps the heading in angle.
			transform.localEulerAngles = Vector3.zero;
		}
	}

	protected virtual void Update() {
		//移動
		float rad = (angle) * Mathf.Deg2Rad;
		// An angle of 90, scale 1 and speed 2 move the bullet 2 units up per frame.
		transform.localPosition += new Vector3(Mathf.Cos(rad), Mathf.Sin(rad)) * transform.localScale.x * speed;

		//回転
		if(sprite) {
			sprite.transform.localEulerAngles += Vector3.forward * transform.localScale.x * RotSpeed;
		}

		//画面外
		if(sprite && !sprite.isVisible) {
			Destroy(gameObject);
		}

		//常時消滅
		if(deadTime != -1 && count >= deadTime) {
			// Runs the virtual SetDestroyObj first, so subclasses leave their own objects before
			// the bullet goes.
			SetDestroyObj();
			Destroy(gameObject);
		}

		speed += addSpeed;

		++count;
	}

	private void OnDestroy() {
	}

	public int GetOrderInLayerId() {
		return OrderInLayerId;
	}

	//消滅したらアイテムをもたせて渡す
	public virtual GameObject SetDestroyObj() {
		//エフェクト
		if(destroyEffect) {
			GameObject obj = Instantiate(destroyEffect);
			// Set while the effect has no parent, so the bullet's local position becomes the
			// effect's world position, which the parent assignment keeps.
			obj.transform.localPosition = transform.localPosition;
			obj.transform.parent = SingletonMonoBehaviour<EffectManager>.Instance.transform;

			return obj;
		}

		return null;
	}

	public static void InitOrderInLayerNum(int id) {
		OrderInLayerNumArray[id] = 0;
	}
}
