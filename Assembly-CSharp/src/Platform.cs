/*
 * A platform that, once Init runs, plays its despawn animation and the given clip, then raises
 * PlatformDespawn, hides itself and destroys itself when the clip ends. With a despawn time of 3
 * and a 1 s clip, the animation starts at 2.75 s, the platform vanishes and the event fires at 3
 * s, and the object is destroyed at 3.75 s. A player Death cuts this short and destroys it at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Platform : MonoBehaviour {

	private AudioSource myAudio;
	private BoxCollider2D myCollider;
	private Animator animator;
	private float timeAlive;
    
	private void OnEnable()
	{
		// Subscribed on enable; both SelfDestroy and OnDestroy unsubscribe, so a destroyed
		// platform stops reacting to Death.
		Events.PlayerEvent += new PXPlayerEventsDelegate (Events_PlayerEvent);
	}
	
	private void Events_PlayerEvent (PlayerEvents playerEvent)
	{
		if(playerEvent == PlayerEvents.Death)
		{
			// Moved far away first because Destroy only takes effect at the end of the frame, and
			// the platform must not stay touchable until then.
			gameObject.transform.position = new Vector3(1000, 1000, 1000);
			SelfDestroy ();
		}
	}

	public void Init (float _despawnTime, AudioClip _clip)
	{
		myCollider = GetComponent<BoxCollider2D> ();
		myAudio = GetComponent<AudioSource> ();
		animator = GetComponent<Animator> ();
        AudioManager.instance.RegisterAudioSource(myAudio);
		// Init must run before DestroyMe or SelfDestroy, since they use the components cached
		// here.
		StartCoroutine (DestroyMe (_despawnTime, _clip));
	}
    
	private IEnumerator DestroyMe(float _despawnTime, AudioClip _clip)
	{
		yield return new WaitForSeconds (_despawnTime - 0.25f);
		animator.SetBool("despawn", true);
		if(Options.optionSettings != null)
		{
			myAudio.mute = !Options.optionSettings.sfx;
		}

		myAudio.clip = _clip;
		myAudio.Play ();
        yield return new WaitForSeconds(0.25f);
        Events.Player_Event(PlayerEvents.PlatformDespawn);
        GetComponent<SpriteRenderer>().enabled = false;
		myCollider.enabled = false;
		yield return new WaitForSeconds (_clip.length - 0.25f);
		SelfDestroy ();
	}

	//selfexplanatory
	private void SelfDestroy()
	{
		Events.PlayerEvent -= new PXPlayerEventsDelegate (Events_PlayerEvent);
        // Keeps PlatformDespawn to once per platform: the coroutine disables the collider before
        // it reaches SelfDestroy, so only an early Death raises the event here.
        if (myCollider.enabled) // not yet told by DestroyMe
            Events.Player_Event(PlayerEvents.PlatformDespawn);
        AudioManager.instance.DeregisterAudioSource(myAudio);
		Destroy (gameObject);
	}

	private void OnDestroy()
	{
		Events.PlayerEvent -= new PXPlayerEventsDelegate (Events_PlayerEvent);
	}
}
