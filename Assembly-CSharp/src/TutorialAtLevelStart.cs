/*
 * Reveals a single tutorial object one second after the player spawns in a level without a
 * challenge. Challenge levels instead schedule this object for destruction.
 */
using UnityEngine;
using System.Collections;

public class TutorialAtLevelStart : MonoBehaviour
{
    public GameObject tutorialObject;

    void OnEnable()
    {
        Events.ObjectSpawnedEvent += this.Events_ObjectSpawnedEvent;
    }

    void OnDisable()
    {
        Events.ObjectSpawnedEvent -= this.Events_ObjectSpawnedEvent;
    }

    void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
    {
        if (type == ObjectTypes.Player)
        {
            if (gameObject.GetComponent<Player>().levelChallenge != PlanetXSerializableClasses.LevelChallenge.None)
            {
                Destroy(this.gameObject);
            }

            StartCoroutine(Tutorials(gameObject.transform));
        }
    }

    IEnumerator Tutorials(Transform playerTransform)
    {
        yield return new WaitForSeconds(1);
        tutorialObject.SetActive(true);
    }
}
