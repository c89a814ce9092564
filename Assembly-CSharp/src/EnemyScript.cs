/*
 * Base class for enemies. Init caches the transform, the audio source and each patrol point's
 * position, and must run before Flip, which uses the cached transform. Positions are copied once,
 * so later moves of the patrol objects are ignored. The spawn handler stores the player's
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyScript : MonoBehaviour
{
	protected Transform playerTransform;
	protected Transform myTransform;
	protected AudioSource myAudio;
	protected Vector2 velocity;
	public float moveSpeed = 2f;
	protected int patrolIndex = -1;
	public List<GameObject> patrolPoints = new List<GameObject>();
	protected Vector2[] patrolPositions;

	protected void Init()
	{
		myTransform = transform;
		myAudio = GetComponent<AudioSource>();
		patrolPositions = new Vector2[patrolPoints.Count];
		for (int i = 0; i < patrolPoints.Count; i++)
		{
			patrolPositions[i] = patrolPoints[i].transform.position;
		}
	}

	// Faces the enemy along the x of the direction (positive x scale faces right).
	protected void Flip(Vector2 _direction)
	{
		if (_direction.x == 0f)
			return;
		Vector3 scale = myTransform.localScale;
		// Keeps the magnitude and sets only the sign: a scale x of -2 with a direction x of 3
		// gives 2.
		scale.x = Mathf.Abs(scale.x) * Mathf.Sign(_direction.x);
		myTransform.localScale = scale;
	}

	protected void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
	{
		if (type == ObjectTypes.Player)
		{
			playerTransform = gameObject.transform;
		}
	}
}
