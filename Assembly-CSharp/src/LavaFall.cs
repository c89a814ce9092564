/*
 * Drops a row of width lava columns from above startingFromLeftAt on a repeating timer and reuses
 * columns that have finished falling. A player spawn starts the timer, which waits spawnDelay and
 * then, every respawnTime, either restarts queued finished columns or builds a new wave. The first
 * wave builds one full column that later copies are cloned from. Columns report back through
 * OnLavaTileCompleted into a queue, and a player death stops the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LavaFall : MonoBehaviour
{
	public Lava lavaTile;
	public float lavaSpeed = 5f;
	public float timeUntilDestruction = 10f;
	// Using a float because a long enough delay
	// will turn it into scientific notation, cannot cast int from float
	public float respawnTime = 10f;
	public float spawnDelay = 5f;

	public int height = 13;

	public Vector2 startingFromLeftAt;

	public int width = 1;

    Lava lavaRuntimePrefab;
    Queue<Lava> finishedTiles = new Queue<Lava>();

	private void OnEnable()
	{
		Events.PlayerEvent += Events_PlayerEvent;
		Events.ObjectSpawnedEvent += Events_ObjectSpawnedEvent;
	}

	private void OnDisable()
	{
		Events.PlayerEvent -= Events_PlayerEvent;
		Events.ObjectSpawnedEvent -= Events_ObjectSpawnedEvent;
	}

	private void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
	{
		if (type == ObjectTypes.Player)
		{
			StartCoroutine(RespawnTimer());
		}
	}

	private void Events_PlayerEvent(PlayerEvents playerEvent)
	{
		if (playerEvent == PlayerEvents.Death)
		{
			StopAllCoroutines();
        }
    }

	private void Start()
	{
		// Lava sprites hang below their transform, so the start is raised by height + 1.7 to begin
		// the column above this point.
		startingFromLeftAt.y += height + 1.7f;
	}

    void StartWave()
	{
		bool firstTile = lavaRuntimePrefab == null;

        //create new lava prefab
        if (lavaRuntimePrefab == null)
        {
            lavaRuntimePrefab = Instantiate(lavaTile, startingFromLeftAt, Quaternion.identity) as Lava;
            lavaRuntimePrefab.Init(OnLavaTileCompleted, startingFromLeftAt + new Vector2(0f, 0f), lavaSpeed, timeUntilDestruction, height);
			lavaRuntimePrefab.transform.parent = transform;
			lavaRuntimePrefab.name = "LavaPrefabObject";
        }

        Lava lava;

		// The first column built above is the one at offset 0, so the first wave clones from 1.
		// Width 3 gives columns at x, x + 1 and x + 2.
		for (int i = firstTile ? 1 : 0; i < width ; i++)
		{
			lava = Instantiate(lavaRuntimePrefab, startingFromLeftAt, Quaternion.identity) as Lava;
			lava.transform.parent = transform;
			lava.name = "Lava";
			lava.Init(OnLavaTileCompleted, startingFromLeftAt + new Vector2(i, 0f), 
					  lavaSpeed, timeUntilDestruction, height, true);
		}
    }

    void RestartWave()
    {
        for (int i = 0; i < width; i++)
        {
			// Takes exactly width columns in the order they finished; each falls again from its
			// own stored start position.
			StartCoroutine(finishedTiles.Dequeue().Falling());
        }
    }

    private IEnumerator RespawnTimer()
    {
		yield return new WaitForSeconds(spawnDelay);
        //start generating waves
		while (true)
        {
            //if the tile stack doesnt have the correct number of tiles, start a new wave
            if (finishedTiles.Count >= width)
            {
                RestartWave();
            }
            else
            {
                StartWave();
            }

			yield return new WaitForSeconds(respawnTime);
        }
    }

    private void OnLavaTileCompleted(Transform _tileTransform, Lava _lava)
    {
        finishedTiles.Enqueue(_lava);
    }
}
