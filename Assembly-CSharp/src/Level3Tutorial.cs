/*
 * Shows one tutorial object once the player in a no-challenge level walks past x 15. The check
 * runs every frame from a coroutine started on the Player spawn event.
 */
using UnityEngine;
using System.Collections;

public class Level3Tutorial : MonoBehaviour 
{
    public GameObject tutorialObject;
    private int xPositionBushTrigger = 15;
	
	void OnEnable () 
    {
		Events.ObjectSpawnedEvent += this.Events_ObjectSpawnedEvent;
	}
	
	void OnDisable () 
    {
		Events.ObjectSpawnedEvent -= this.Events_ObjectSpawnedEvent;
	}	
	
	void Events_ObjectSpawnedEvent (ObjectTypes type, GameObject gameObject)
	{
		if(type == ObjectTypes.Player)
        {
            // A challenge level schedules this object for destruction at frame end.
            if (gameObject.GetComponent<Player>().levelChallenge != PlanetXSerializableClasses.LevelChallenge.None)
            {
                Destroy(this.gameObject);
            }

			StartCoroutine(Tutorials(gameObject.transform));
		}
	}

    IEnumerator Tutorials(Transform playerTransform)
    {
        // yield return null re-checks every frame instead of once a second.
        while(playerTransform.position.x < xPositionBushTrigger)
            yield return null;

        tutorialObject.SetActive(true);
    }
}
