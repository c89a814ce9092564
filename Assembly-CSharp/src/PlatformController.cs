/*
 * Spawns platform prefabs at a given transform. A static limit on spawns since the last Death and
 * a cooldown coroutine gate each spawn. platformCount counts spawns and is cleared on Death, while
 * platformsActive goes up per spawn and down on each PlatformDespawn. The AudioSource is cached
 * and registered only when an AudioManager spawn event arrives, and the spawn and out-of-platforms
 * sounds play through it.
 */
using UnityEngine;
using System.Collections;

public class PlatformController : MonoBehaviour {

	[SerializeField]
	private GameObject platformPrefab;
	/// <summary>
	/// Static, so the limit is shared by every controller; it is compared with platformCount, the
	/// spawns since the last Death, not with live platforms.
	/// </summary>
	public static int maxPlatformCount = int.MaxValue; 
	/// <summary>
	/// Never goes below zero; SpawnPlatform does not read it, since the limit uses platformCount.
	/// </summary>
	private int platformsActive = 0;
	private int platformCount = 0;
	[SerializeField]
	private float platformDespawnTime = 3f; //Used for setting when a platform should despawn.
	public float platformCooldown = 0.5f; //Initial platform cooldown value, can be adjusted in the inspector if desired.
    /// <summary>
    /// Set for platformCooldown seconds by PlatformCooldown; while true, spawn requests are
    /// ignored.
    /// </summary>
    bool cooldown = false;

	private SpriteRenderer platformIndicator;
	private TextMesh platformsUsedText;

    private AudioSource myAudio;
    [SerializeField]
    AudioClip platformSpawnClip;
    [SerializeField]
    AudioClip platformDespawnClip;
    [SerializeField]
    AudioClip outOfPlatformsClip;


	private void OnEnable()
	{
		Events.ObjectSpawnedEvent += new PXObjectSpawnedDelegate (Events_ObjectSpawnedEvent);
		Events.PlayerEvent += new PXPlayerEventsDelegate (Events_PlayerEvent);
	}

	private void OnDisable()
	{
		Events.ObjectSpawnedEvent -= new PXObjectSpawnedDelegate (Events_ObjectSpawnedEvent);
		Events.PlayerEvent -= new PXPlayerEventsDelegate (Events_PlayerEvent);
	}

	private void Events_PlayerEvent (PlayerEvents playerEvent)
	{
	    if (playerEvent == PlayerEvents.PlatformDespawn) 
			DecreaseCount ();

		if(playerEvent == PlayerEvents.Death)
			Reset ();
	}

	private void Reset(){
		// Only the spawn count is cleared here; platformsActive drops through the PlatformDespawn
		// events each platform raises while it is removed on Death.
		platformCount = 0;
	}

	private void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject){	
		switch (type) 
		{
		case ObjectTypes.AudioManager:
			// myAudio is assigned only here, so SpawnPlatform and OnDestroy depend on this event
			// arriving first.
			myAudio = GetComponent<AudioSource>();
            AudioManager audioM = gameObject.GetComponent<AudioManager>();
            audioM.RegisterAudioSource(myAudio);
            break;
		}
	}

	// Use this for initialization
	void Start () 
	{
		if(platformPrefab == null)
			enabled = false;
	}

    public void SpawnPlatform(Transform target)
	{
		if(platformCount < maxPlatformCount)
		{
			if(platformPrefab)
			{
				if(!cooldown)
				{
					// The cooldown starts before the spawn; requests during it return silently,
					// with no out-of-platforms sound.
					StartCoroutine(PlatformCooldown());
					platformsActive++;
					platformCount++;
					// Raised before the instance exists; Player counts platforms used from this
					// event.
					Events.Player_Event(PlayerEvents.PlatformSpawn);
					GameObject platform =(GameObject) Instantiate(platformPrefab, target.position, Quaternion.identity);
                    myAudio.PlayOneShot(platformSpawnClip);
					platform.GetComponent<Platform>().Init(platformDespawnTime, platformDespawnClip);
					platform.transform.parent = transform; //Place platforms under the controller for easier access AND organized grouping.
				}
			}
			else Debug.Log ("No prefab for platform");
		}
		else
		{
            // Only the count limit plays this clip; a missing prefab just logs and an active
            // cooldown does nothing.
            myAudio.PlayOneShot(outOfPlatformsClip);
        }
    }
    IEnumerator PlatformCooldown()
    {
        cooldown = true;
        yield return new WaitForSeconds(platformCooldown);
        cooldown = false;
    }
	private void DecreaseCount(){
		if(platformsActive > 0) {
			platformsActive--;
		}
	}

	public float GetPlatformTime()
	{
		return platformDespawnTime;
	}

	private void OnDestroy(){
	    AudioManager.instance.DeregisterAudioSource(myAudio);
	}
}
