/*
 * Ground enemy that patrols between points. When the player is close in front of it, it stops,
 * charges and leaps toward them. FixedUpdate applies gravity and moves through
 * OverlapAreaCollision on every physics step. The SpideyLogic coroutine, started when the player
 * spawns, steers horizontal velocity each frame. A player death resets the spider, and a fall ten
 * units below the level stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(KillPlayerTrigger))]
public class Spidey : EnemyScript
{
	Animator animator;

    GameObject player;

    bool playerSpotted;

    [Range(0f, 1f)]
    public float heightOffset;//height of the eye above the spider

    float spotDistance;
    float distanceToTarget;
    float chargeTimer;
    Vector2 startPosition;
    Vector2 possibleMove;
    Vector2 patrolTarget;

    OverlapAreaCollision collisionDetection = new OverlapAreaCollision();

    /// <summary>
    /// Cleared by a fall below the level, which halts FixedUpdate and ends the SpideyLogic loop;
    /// only Reset sets it back.
    /// </summary>
    bool alive = true;

    [HideInInspector]
    public Rect levelBounds;

    [Range(1f, 89f)]
    public float totalFOV = 70f;
    [Range(1f, 20f)]
    public float rayRange = 10f;

    [SerializeField]
    Vector2 jumpVelocity = new Vector2(7f, 5f);

    void Awake()
    {
        levelBounds = new Rect(
            CameraScript.levelRect.xMin,
            CameraScript.levelRect.yMin,
            CameraScript.levelRect.width,
            CameraScript.levelRect.height);
        animator = GetComponent<Animator>();
    }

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
		switch (type)
		{
			case ObjectTypes.Player:
				player = gameObject;
				playerTransform = player.transform;
				// The logic coroutine starts only on a player spawn, and Reset stops it, so after
				// each player death the spider waits for the next spawn.
				StartCoroutine(SpideyLogic());
				break;
		}
	}

	// Use this for initialization
	void Start()
    {
        Init();
        // Ground checks use the second BoxCollider2D on the object, tested only against the
        // GroundLayer bit.
        collisionDetection.Init(GetComponents<BoxCollider2D>()[1], 1 << LayerMask.NameToLayer("GroundLayer"));
        //should just calculate both rays, but eh, if its close enough just one is good
        spotDistance = (Quaternion.AngleAxis(-totalFOV / 2f, Vector2.right) * this.transform.forward * rayRange).z;
        startPosition = myTransform.position;
    }

    void NextPatrolPoint()
    {
        // reset index on end of patrol points
        patrolIndex++;
        // An index of -1, from the start or from Reset, steps to 0, and past the last point it
        // wraps to 0; with no patrol points the read below throws.
        if (patrolIndex >= patrolPositions.Length)
        {
            patrolIndex = 0;
        }
        patrolTarget = patrolPositions[patrolIndex];
        velocity.x = Mathf.Sign(patrolTarget.x - myTransform.position.x) * moveSpeed;
        Flip(velocity);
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

    void OnDrawGizmosSelected()
    {
        Quaternion leftRayRotation = Quaternion.AngleAxis(-totalFOV / 2f, Vector2.right);
        Quaternion rightRayRotation = Quaternion.AngleAxis(totalFOV / 2f, Vector2.right);
        Vector3 leftRayDirection = leftRayRotation * this.transform.forward;
        Vector3 rightRayDirection = rightRayRotation * this.transform.forward;
        // The forward (z) part of each ray becomes its x, mirrored by the facing sign, and
        // heightOffset raises its y.
        leftRayDirection = new Vector3(leftRayDirection.z * Mathf.Sign(this.transform.localScale.x), leftRayDirection.y + heightOffset, 0f);
        rightRayDirection = new Vector3(rightRayDirection.z * Mathf.Sign(this.transform.localScale.x), rightRayDirection.y + heightOffset, 0f);
        Gizmos.DrawRay(this.transform.position, leftRayDirection * rayRange);
        Gizmos.DrawRay(this.transform.position, rightRayDirection * rayRange);
    }

    void Update()
    {
        HandleAnimation();
    }

    void HandleAnimation()
    {
        if (animator)
        {
            animator.SetBool("Grounded", collisionDetection.grounded);
            animator.SetBool("Walking", !playerSpotted && collisionDetection.grounded);
            animator.SetBool("SpottedPlayer", playerSpotted);
            animator.SetFloat("Charged", chargeTimer);
        }
    }

    //on load back to normal
    void Reset()
    {
        // Stops SpideyLogic and any jump midway, so no pending wait resumes after the reset.
        StopAllCoroutines();
        velocity = Vector2.zero;
        myTransform.position = startPosition;
        patrolIndex = -1;
        player = null;
        playerTransform = null;
        playerSpotted = false;
        chargeTimer = 0f;
	    alive = true;
	}

    void FixedUpdate()
    {
        if (!alive)
        {
            return;
        }
        // Gravity: with a 0.02 s step, each step lowers velocity.y by about 0.196.
        velocity.y -= 9.81f * Time.fixedDeltaTime;
        // Only downward speed is zeroed on the ground, so the upward velocity of a jump still
        // takes effect.
        if (collisionDetection.grounded && velocity.y < 0f)
        {
            velocity.y = 0f;
        }
        possibleMove = collisionDetection.Move(velocity * Time.fixedDeltaTime);
        myTransform.Translate(possibleMove);
        if (myTransform.position.y < levelBounds.yMin - 10f)
        {
            alive = false;
        }
    }
    
    IEnumerator SpideyLogic()
    {
	    while (alive)
        {
            if (SpotPlayer())
            {
                yield return StartCoroutine(JumpTowardsPlayer());
            }
            else
            {
                KeepPatrolling();
            }
            yield return null;
        }
    }

    void KeepPatrolling()
    {
        if (ReachedPatrolTarget())
        {
            NextPatrolPoint();
        }
        velocity.x = Mathf.Sign(patrolTarget.x - myTransform.position.x) * moveSpeed;
    }

    bool ReachedPatrolTarget()
    {
        // The target counts as reached once the spider has passed it: moving right at +2 toward
        // x=5, the gap turns negative past 5 and the next point is chosen.
        if (Mathf.Sign(velocity.x) != Mathf.Sign(patrolTarget.x - myTransform.position.x))
            return true;
        return false;
    }

    bool SpotPlayer()
    {
	    if(!collisionDetection.grounded)
	    {
		    return false;
	    }
        // The player must be on the side the spider faces, which the sign of its x scale gives.
        if (Mathf.Sign(playerTransform.position.x - myTransform.position.x) != Mathf.Sign(myTransform.localScale.x))
        {
            return false;
        }
        // Only straight-line distance is tested; the view angle itself is not.
        if (Vector2.Distance(myTransform.position, playerTransform.position) > spotDistance)
        {
            return false;
        }
        return true;
    }

    IEnumerator JumpTowardsPlayer()
    {
        playerSpotted = true;
        velocity.x = 0f;
        // Waits on scaled time, so a paused game with timeScale 0 holds the charge.
        yield return new WaitForSeconds(1f);
        chargeTimer = 1.1f;
        velocity = jumpVelocity;
        // The x of jumpVelocity is mirrored to the facing side, so the default (7, 5) becomes (-7,
        // 5) when facing left.
        velocity.x *= Mathf.Sign(myTransform.localScale.x);
        yield return new WaitForSeconds(1f);
        chargeTimer = 2.1f;
        while (!collisionDetection.grounded)
		{
            yield return null;
        }
        velocity.x = 0f;
        playerSpotted = false;
        chargeTimer = 0f;
    }
}
