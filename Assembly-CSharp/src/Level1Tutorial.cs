/*
 * Walks a new player in a no-challenge level through up to seven tutorial boxes, one at a time.
 * When the player spawns, the Tutorials coroutine waits at each stage, then polls until the player
 * does the next thing: moves, jumps, spawns a platform, despawns one, or passes two x positions.
 * Platform counts come from player events, and a death stops all coroutines. tutorialsShown is
 * never reset, so a restarted coroutine resumes at the stage reached; a stage is counted only
 * after its box shows, so one cut short repeats.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Level1Tutorial : MonoBehaviour
{
    /// <summary>
    /// Box n of the sequence is element n - 1; ShowBox hides all before showing one.
    /// </summary>
    public GameObject[]         tutorialObjects;
	
    private Player              player;

    /// <summary>
    /// Incremented by PlatformSpawn and PlatformDespawn events; the fourth and fifth stages wait
    /// for them to change.
    /// </summary>
    private int                 platformsSpawned;
    private int                 platformsDespawned;
    private int                 tutorialsShown; // # of the last tutorial showed.
    private GameObject          lastObjectShown;
    private int                 xPositionTriggerSixthTutorial = -7;
    private int                 xPositionTriggerFinalTutorial = 9;

    void Awake()
    {
        DisableTutorials();
    }

    void OnEnable()
    {
        Events.ObjectSpawnedEvent += this.Events_ObjectSpawnedEvent;
        Events.PlayerEvent += this.Events_PlayerEvent;
    }

    void OnDisable()
    {
        Events.ObjectSpawnedEvent -= this.Events_ObjectSpawnedEvent;
        Events.PlayerEvent -= this.Events_PlayerEvent;
    }

	void Events_PlayerEvent(PlayerEvents playerEvent)
	{
		if (playerEvent == PlayerEvents.PlatformSpawn)
		{
			platformsSpawned++;

		}

		if (playerEvent == PlayerEvents.PlatformDespawn)
		{
			platformsDespawned++;
		}

		if (playerEvent == PlayerEvents.Death)
		{
			// Stops the tutorial sequence; the next Player spawn event starts it again from
			// tutorialsShown.
			StopAllCoroutines();
		}
	}

	void Events_ObjectSpawnedEvent (ObjectTypes type, GameObject gameObject)
	{

        if (type == ObjectTypes.Player)
        {
            player = gameObject.GetComponent<Player>();

            // Tutorials run only in levels without a challenge; otherwise this whole object is
            // removed.
            if(player.levelChallenge == PlanetXSerializableClasses.LevelChallenge.None)
            {
			    StartCoroutine(Tutorials(gameObject.transform));
            }
            else
            {
                Destroy(this.gameObject);
            }

		}

	}

	private void DisableTutorials()
	{
		for(int i = 0; i < tutorialObjects.Length; i++)
			tutorialObjects[i].SetActive(false);
	}

	IEnumerator Tutorials(Transform playerTransform)
	{
		// Captured once so the second and third stages compare against the spawn point.
		Vector3 startPosition = playerTransform.position;

		/* First Tutorial */
		if (tutorialsShown == 0)
		{
			yield return new WaitForSeconds(1);
			// Display first tutorial.
			ShowBox(1);
			tutorialsShown++;
		}

		/* Second Tutorial */
		if (tutorialsShown == 1)
		{
			yield return new WaitForSeconds(2);
			yield return StartCoroutine(SecondTutorial(startPosition, playerTransform));
			ShowBox(2);
			tutorialsShown++;
		}

		/* Third Tutorial */
		if (tutorialsShown == 2)
		{
			yield return new WaitForSeconds(2);
			yield return StartCoroutine(ThirdTutorial(startPosition, playerTransform));
			ShowBox(3);
			tutorialsShown++;
		}

		/* Fourth Tutorial */
		if (tutorialsShown == 3)
		{
			yield return new WaitForSeconds(2);
            yield return StartCoroutine(FourthTutorial());
			ShowBox(4);
            tutorialsShown++;
        }

        /* Fifth Tutorial */
        if (tutorialsShown == 4)
        {
            yield return new WaitForSeconds(2);
			yield return StartCoroutine(FifthTutorial());
            ShowBox(5);
            tutorialsShown++;
        }

        /* Sixth Tutorial */
        if (tutorialsShown == 5)
        {
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(SixthTutorial(playerTransform));
            ShowBox(6);
            tutorialsShown++;
        }

        /* Seventh Tutorial */
        if (tutorialsShown == 6)
        {
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(SeventhTutorial(playerTransform));
            ShowBox(7);
            tutorialsShown++;
        }
    }

	/// <summary>
	/// Polls once a second until the player has moved at all from the spawn position.
	/// </summary>
	IEnumerator SecondTutorial(Vector3 startPosition, Transform playerTransform)
	{
		while(startPosition == playerTransform.position)
		{
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Waits for any change in height, so a jump or a fall both end it.
	/// </summary>
	IEnumerator ThirdTutorial(Vector3 startPosition, Transform playerTransform)
	{
		while(playerTransform.position.y == startPosition.y)
		{
			yield return new WaitForSeconds(1);
		}
	}

    IEnumerator FourthTutorial()
    {
        // Snapshots the count so only a platform spawned after this point ends the wait.
        int _platformsSpawned = platformsSpawned;

        while (_platformsSpawned == platformsSpawned)
        {
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator FifthTutorial()
    {
        int _platformsDespawned = platformsDespawned;

        while (_platformsDespawned == platformsDespawned)
        {
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator SixthTutorial(Transform playerTransform)
    {
        // Ends once the player reaches x -7; the seventh stage waits likewise for x 9.
        while (playerTransform.position.x < xPositionTriggerSixthTutorial)
        {
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator SeventhTutorial(Transform playerTransform)
    {
        while (playerTransform.position.x < xPositionTriggerFinalTutorial)
        {
            yield return new WaitForSeconds(1);
        }
    }

	private void ShowBox(int boxNumber)
	{
		DisableTutorials();
		// Box numbers past the array end just leave every box hidden. Example: with five boxes,
		// ShowBox(6) and ShowBox(7) show nothing.
		if(boxNumber > tutorialObjects.Length)
			return;
		GameObject box = tutorialObjects[boxNumber - 1];
        if (box == null)
        {
            return;
        }
		box.SetActive(true);
	}
}
