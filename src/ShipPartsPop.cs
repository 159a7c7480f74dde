/*
 * Spawns createObj as a sibling at this object's local position and scale, then destroys itself;
 * with no createObj it stays.
 */
using UnityEngine;

//シューティング風パーツの取り扱い
public class ShipPartsPop : MonoBehaviour {

	[SerializeField]
	private GameObject createObj;

	// Use this for initialization
	void Start () {

		//パーツ状の表記で行く
		if (createObj) {
			
			GameObject obj = Instantiate (createObj);

			//位置調整
			obj.transform.parent = transform.parent;
			obj.transform.localPosition = this.transform.localPosition;
			obj.transform.localScale = this.transform.localScale;

			//親は消しちゃう
			Destroy (gameObject);
		}
	}
}
