using UnityEngine;
using System.Collections;

public class ModeSelector : MonoBehaviour {

	enum State{idle, active};
	State currentState;
	static Vector3[] randomPoints;
	public float normalSpeed;
	public float lerpTime;
	Vector3 target = Vector3.zero;
	Vector3 startingPosition;
	public Vector3 activatedPosition;
	Transform myTransform;
	bool activated = false;
	bool busy = false;
	float distanceToTravel = Mathf.Infinity;

	void Awake () {
		currentState = State.idle;
		myTransform = transform;
		startingPosition = myTransform.position;
		GeneratePoints();
		SelectRandomPoint();
	}

	void GeneratePoints()
	{
		if(randomPoints != null)
			return;
		randomPoints = new Vector3[100];
		for (int i = 0; i < randomPoints.Length; i++) {
			// Integer Random.Range excludes its maximum, so points fall from x −100 to 89 and y
			// −150 to 149 around the start, with z fixed at 200.
			randomPoints[i] = new Vector3(startingPosition.x + Random.Range(-100, 90), startingPosition.y + Random.Range(-150, 150), 200);
		}
	}

	void SelectRandomPoint()
	{
		target = randomPoints[Random.Range(0, randomPoints.Length)];
		distanceToTravel = Vector3.Distance(target, myTransform.position);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.I))
		{
			activated = !activated;
		}
		switch(currentState)
		{
			case State.idle: 
				if(activated && !busy)
				{
					StartCoroutine(LerpToFront());
					return;
				}
				if(Input.GetKeyDown(KeyCode.U))
				{
					randomPoints = null;
					GeneratePoints();
					SelectRandomPoint();
				}
				if(distanceToTravel >0)
				{
					float stepLength;
					// A normalized vector has length 1, so stepLength is just this frame's step,
					// deltaTime times normalSpeed, taken off the remaining distance.
					stepLength = (target - myTransform.position).normalized.magnitude * Time.deltaTime * normalSpeed;
					myTransform.Translate((target - myTransform.position).normalized * Time.deltaTime * normalSpeed);
					distanceToTravel -= stepLength;
				}
				else
				{
					SelectRandomPoint();
				}
			break;
			case State.active: 
				if(!activated)
				{
					// Returning to idle stops a move to the front that is still running; wandering
					// resumes from wherever the object now is.
					BackToPatrol();
					break;
				}
			break;
		}
	}

	IEnumerator LerpToFront()
	{
		currentState = State.active;
		busy = true;
		float timeSpent = 0;
		float  totalTime = lerpTime;
		Vector3 targetPosition = activatedPosition;
		Vector3 startPosition = myTransform.position;
		// Vector3.Lerp clamps its fraction at 1, so the object reaches the target and the loop
		// ends once lerpTime has passed.
		while(myTransform.position != targetPosition)
		{
			timeSpent += Time.deltaTime;
			myTransform.position = Vector3.Lerp(startPosition, targetPosition, timeSpent/totalTime);
			yield return null;
		}
		busy = false;
	}

	void BackToPatrol()
	{
		StopAllCoroutines();
		busy = false;
		currentState = State.idle;
		distanceToTravel = Vector3.Distance(target, myTransform.position);
	}
}
