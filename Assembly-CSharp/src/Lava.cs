/*
 * Moves one lava column down in fixed steps until it falls below the level rectangle or its
 * lifetime runs out, then parks it far away and hands itself back through the owner's callback.
 * Init stores the start position, speed and lifetime, builds the sprites unless the object is a
 * copy of an already built column, subscribes to player events and starts Falling. A player death
 * stops the fall and reports in at once. The dead flag allows one report per fall, and Falling
 * clears it so the owner can restart the same object.
 */
using UnityEngine;
using System.Collections;

public class Lava : MonoBehaviour
{
	private Vector2 velocity;

	private float timeUntilDestruction = 10f;

	private Transform myTransform;

	public Transform startSprite;

	public Transform middleSprite;

	public Transform endSprite;

	private Vector2 originalPosition;

	private bool collided;

	private static Rect endOfLevel;

	private System.Action<Transform, Lava> lavaFallCallback;

	private BoxCollider2D myCollider;

	private bool dead;

	public void Init(System.Action<Transform, Lava> _callback, Vector2 _startPosition, float _speed, float _timeUntilDestruction = 5, int _height = 11, bool prefabCopy = false)
	{
		// Any height below 4 becomes 3, so 2 is raised to 3.
		if (_height < 4)
		{
			_height = 3;
		}
		myTransform = transform;
		// Static, so every column shares the rectangle set by the most recent Init.
		endOfLevel = CameraScript.levelRect;
		originalPosition = _startPosition;
		myTransform.position = originalPosition;
		lavaFallCallback = _callback;
		velocity.y = -_speed;
		this.timeUntilDestruction = _timeUntilDestruction;
		//buildLava
		if (!prefabCopy)
		{
			myCollider = GetComponent<BoxCollider2D>();
			BuildLava(_height);
		}

		Events.PlayerEvent += Events_PlayerEvent;

		StartCoroutine(Falling());
	}

	private void Events_PlayerEvent(PlayerEvents playerEvent)
	{
		if (playerEvent == PlayerEvents.Death)
		{
			StopAllCoroutines();
			ReportInToLavaFallParent();
		} 
	}

	/// <summary>
	/// Parking position that keeps a finished column out of view until it falls again.
	/// </summary>
	static Vector2 offInNothingLand = new Vector2(0f,2000f);

	/// <summary>
	/// Places one start sprite, height - 2 middle sprites and one end sprite, each 1 unit lower
	/// than the last. For height 11: start at -5.5, nine middles from -6.5 to -14.5, end at -15.5,
	/// and a collider 10.7 tall offset by -10.5.
	/// </summary>
	private void BuildLava(int _height)
	{
		myCollider.size = new Vector2(myCollider.size.x, _height - 0.3f);
		myCollider.offset = new Vector2(0f, -_height + 0.5f);
		float yOffset = -(_height / 2f);
		Transform lavaPart;
		lavaPart = (Instantiate(startSprite, new Vector2(myTransform.position.x, myTransform.position.y + yOffset), Quaternion.identity) as Transform);
		lavaPart.parent = myTransform;
		for (int i = 1; i < _height - 1; i++)
		{
			yOffset -= 1f;
			lavaPart = (Instantiate(middleSprite, new Vector2(myTransform.position.x, myTransform.position.y + yOffset), Quaternion.identity) as Transform);
			lavaPart.parent = myTransform;
		}
		lavaPart = (Instantiate(endSprite, new Vector2(myTransform.position.x, myTransform.position.y + yOffset - 1f), Quaternion.identity) as Transform);
		lavaPart.parent = myTransform;
	}

	//while not death, remove through callback
	public IEnumerator Falling()
	{
		dead = false;
		Reset(true);

		float _time = 0f;
		while (!collided && _time < timeUntilDestruction)
		{
			if (OutOfBounds(myTransform.position))
			{
                collided = true;
            }
        
            // Speed is in units per second because each step moves by fixedDeltaTime.
            myTransform.Translate(velocity * Time.fixedDeltaTime);
			_time += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
        }
        ReportInToLavaFallParent();
    }

    private bool OutOfBounds(Vector3 position)
    {
        return position.y < endOfLevel.yMin;
    }

    private void ReportInToLavaFallParent()
    {
        if (dead)
            return;
        dead = true;
        Reset(false);
        lavaFallCallback(myTransform, this);
    }

    private void Reset(bool _start)
    {
        collided = false;
        myTransform.position = _start ? originalPosition : offInNothingLand;
    }

	private void OnDisable()
	{
		Events.PlayerEvent -= Events_PlayerEvent;
	}
}
