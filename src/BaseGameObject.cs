/*
 * Base class that gives game objects two flags, one for hiding on scene change and one for whether
 * Update has run.
 */
using UnityEngine;

public class BaseGameObject : MonoBehaviour
{
	//シーン遷移時に非表示にするかどうか
	protected bool pauseFlag;

	//Updateが呼ばれたかどうか
	protected bool isEnterUpdate;
}
