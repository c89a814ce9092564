/*
 * Moves an enemy in straight lines through patrolPositions in a loop and turns it to face each
 * leg. ReachedTarget advances patrolIndex, wrapping to 0, and sets a unit velocity and the
 * remaining distance toward the next point. FixedUpdate moves by velocity * moveSpeed *
 * fixedDeltaTime and subtracts the distance covered, calling ReachedTarget when the distance
 * reaches zero. A player death puts the moth back at its start with no velocity and index -1, and
 * the next player spawn sends it toward the first point again.
 */
using UnityEngine;

public class MothPatrol : EnemyScript
{
    Vector2 patrolTarget;
    /// <summary>
    /// Infinity keeps FixedUpdate from calling ReachedTarget before the first player spawn sets a
    /// real distance.
    /// </summary>
    float distanceToTravel = Mathf.Infinity;
    Vector2 startPosition;
    public GameObject snowParticles;


    void Awake()
    {
        //For the yellow eye.
        Animator animator = GetComponent<Animator>();
        animator.SetInteger("Current Level", Application.loadedLevel);

        // Snow is only shown for loaded level indices 21 to 30.
        if (Application.loadedLevel > 20 && Application.loadedLevel < 31)
            snowParticles.SetActive(true);
    }

	// Use this for initialization
	void OnEnable()
	{
		Events.ObjectSpawnedEvent += Events_ObjectSpawnedEvent;
		Events.PlayerEvent += Events_PlayerEvent;
    }

	void OnDisable()
	{
		Events.ObjectSpawnedEvent -= Events_ObjectSpawnedEvent;
		Events.PlayerEvent -= Events_PlayerEvent;
	}

	void Events_PlayerEvent(PlayerEvents playerEvent)
	{
		if (playerEvent == PlayerEvents.Death)
		{
			Reset();
		}
	}

	void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
	{
		base.Events_ObjectSpawnedEvent(type, gameObject);

		if (type == ObjectTypes.Player)
		{
			playerTransform = gameObject.GetComponent<Transform>();
			ReachedTarget();
		}
	}

	void Start()
	{
		Init();
		myTransform = transform;
		startPosition = myTransform.position;
	}
	
	// Clamp to patrol ends
	void FixedUpdate()
	{
		if (distanceToTravel <= 0f)
		{
			ReachedTarget();
        }
        Vector2 moveAmount = velocity * moveSpeed * Time.fixedDeltaTime;
    	myTransform.Translate(moveAmount);
    	// The last step can pass the target by up to one step; the next leg is measured from the
    	// actual position, so the error does not build up.
    	distanceToTravel -= moveAmount.magnitude;
    }

    void MothWingSound()
    {
        myAudio.Play();
    }

    void Reset()
    {
        velocity = Vector2.zero;
        myTransform.position = startPosition;
        patrolIndex = -1;
    }

	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		if (patrolPoints != null && patrolPoints.Count > 0)
		{
			for (int i = 0; i < patrolPoints.Count - 1; i++)
			{
				if (patrolPoints[i] != null && patrolPoints[i + 1] != null)
				{
					Gizmos.DrawLine(patrolPoints[i].transform.position, patrolPoints[i + 1].transform.position);
				}
			}
			// The closing line is drawn only with more than two points, because with two it would
			// redraw the same segment.
			if (patrolPoints.Count > 2 && patrolPoints[patrolPoints.Count - 1] != null && patrolPoints[0] != null)
			{
				Gizmos.DrawLine(patrolPoints[patrolPoints.Count - 1].transform.position, patrolPoints[0].transform.position);
			}
		}
		else if (patrolPositions != null && patrolPositions.Length > 0)
		{
			for (int i = 0; i < patrolPositions.Length - 1; i++)
			{
				Gizmos.DrawLine(patrolPositions[i], patrolPositions[i + 1]);
			}
			if (patrolPositions.Length > 2)
			{
				Gizmos.DrawLine(patrolPositions[patrolPositions.Length - 1], patrolPositions[0]);
			}
		}
	}

    void ReachedTarget()
    {
		if (patrolPositions == null || patrolPositions.Length == 0)
		{
			return;
		}
		Vector3 oldPatrolTarget = Vector3.zero;
		// Index -1 means a fresh start, so the previous point is taken as the last one and the
		// first leg faces as if coming from it.
		if (patrolIndex == -1)
        {
			oldPatrolTarget = patrolPositions[patrolPositions.Length - 1];
        }
        else
        {
			oldPatrolTarget = patrolPositions[patrolIndex];
        }
        patrolIndex++;
        patrolTarget = GetNextPatrolPoint();
        distanceToTravel = Vector2.Distance(myTransform.position, patrolTarget);

		Vector3 newDirection = patrolTarget - (Vector2)myTransform.position;
		velocity = newDirection.normalized;

		// Facing follows the leg between patrol points, not the moth's offset from the target.
		Flip(patrolTarget - (Vector2)oldPatrolTarget);
    }

    private Vector2 GetNextPatrolPoint()
    {
        if (patrolIndex >= patrolPositions.Length)
        {
            // With three positions, index 3 wraps back to 0.
            return patrolPositions[patrolIndex = 0];
        }
        return patrolPositions[patrolIndex];
    }

    public void PlaySound()
    {
        MothWingSound();
    }
}
