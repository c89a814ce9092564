/*
 * Swings a UI element sideways around its starting local position, at most pendulaDistance either
 * way.
 */
using UnityEngine;

public class ArrowPendula : MonoBehaviour {

	Vector3 startPosition;
	RectTransform myRectTransform;
	public float pendulaDistance = 5f;
	void Start () {
		myRectTransform = GetComponent<RectTransform>();
		startPosition = myRectTransform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Time.time*Rad2Deg*0.1 advances about 5.73 radians per second, so one full swing takes
		// about 1.1 seconds.
		myRectTransform.localPosition = startPosition +  new Vector3(Mathf.Sin(Time.time*Mathf.Rad2Deg*0.1f), 0, 0) * pendulaDistance;

	}
}
