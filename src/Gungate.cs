/*
 * Gungate has empty Start and Update methods, so it adds no behaviour of its own.
 */
using UnityEngine;

public class Gungate : BaseGameObject {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
