using UnityEngine;

/// <summary>
/// The enemy placement editor's switch: while its object is active, GameManager starts no stage,
/// and EnemyManagerEdit objects placed at play time go into the "EnemyCreater" under it.
/// </summary>
public class EditorManager : MonoBehaviour {
}
