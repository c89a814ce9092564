/*
 * Turns the object once, at start, to face the main camera.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.LookAt(Camera.main.transform);
	}
}
