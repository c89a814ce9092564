/*
 * Shows the on-screen challenge counter, either time left in the speed challenge or platforms left
 * in the platform challenge, chosen from LevelLoader.levelChallenge when the player spawns. It
 * subscribes to spawn and player events while enabled and exposes StartCountdown through the
 * static startCountdown delegate. The counters are static; timeSpent is only read and reset here,
 * and the counters are reset on enable and on death.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using UnityEngine.UI;

public class ChallengeGUI : MonoBehaviour {

	public GameObject speedChallenge;
	public GameObject platformChallenge;

	Player player;
	Text visibleTextComponent;
	public static float timeSpent;
	public static float maxTime;

	public static int maxPlatformCount;
	public static int platformsUsed;

	StringBuilder stringBuilder = new StringBuilder();

	void OnEnable()
	{
		Reset();
		Events.ObjectSpawnedEvent += new PXObjectSpawnedDelegate(Events_ObjectSpawnedEvent);
		Events.PlayerEvent += new PXPlayerEventsDelegate(Events_PlayerEvent);
		startCountdown = StartCountdown;
	}

	void Events_ObjectSpawnedEvent (ObjectTypes type, GameObject gameObject)
	{
		if(type == ObjectTypes.Player)
		{
			switch(LevelLoader.levelChallenge)
			{
				case PlanetXSerializableClasses.LevelChallenge.None: 
				speedChallenge.SetActive(false);
				platformChallenge.SetActive(false);
				break;
				case PlanetXSerializableClasses.LevelChallenge.SpeedChallenge:
				speedChallenge.SetActive(true);
				platformChallenge.SetActive(false);
				visibleTextComponent = speedChallenge.GetComponent<Text>();
				StartCoroutine(UpdateTimeText());
				break;
				case PlanetXSerializableClasses.LevelChallenge.PlatformChallenge:
				platformChallenge.SetActive(true);
				speedChallenge.SetActive(false);
				visibleTextComponent = platformChallenge.GetComponent<Text>();
				UpdatePlatformText();
				break;
			}
		}
	}

	IEnumerator UpdateTimeText()
	{
		// Redraws every frame until timeSpent reaches maxTime, so maxTime 30 with timeSpent 12.34
		// shows "Time Left: 17.66".
		while(timeSpent < maxTime)
		{
			stringBuilder.Append("Time Left: ");

			float timeLeft = maxTime - timeSpent;

			stringBuilder.Append(timeLeft.ToString("F2"));

			visibleTextComponent.text = stringBuilder.ToString();
			// The shared builder is cleared after each use so the next message is not appended to
			// this one.
			stringBuilder.Length = 0;
			yield return null;
		}
		stringBuilder.Append("Time Left: 0");
		visibleTextComponent.text = stringBuilder.ToString();
		stringBuilder.Length = 0;
	}

	public void GetPlayer(Player _player)
	{
		this.player = _player;
	}

	void Events_PlayerEvent (PlayerEvents playerEvent)
	{
		if(LevelLoader.levelChallenge == PlanetXSerializableClasses.LevelChallenge.PlatformChallenge)
		{
			if(playerEvent == PlayerEvents.PlatformSpawn)
			{
				platformsUsed++;
				UpdatePlatformText();
			}
		}
		// Death applies in every mode: coroutines stop and counters reset, so the platform text
		// shows the full maxPlatformCount again.
		if(playerEvent == PlayerEvents.Death)
		{
			StopAllCoroutines();
			Reset();
			if(LevelLoader.levelChallenge == PlanetXSerializableClasses.LevelChallenge.PlatformChallenge)
			{
				UpdatePlatformText();
			}
			else if(LevelLoader.levelChallenge == PlanetXSerializableClasses.LevelChallenge.SpeedChallenge)
			{
				visibleTextComponent.text = "Time Left: 0";
			}
		}
		
	}

	void UpdatePlatformText()
	{
		stringBuilder.Append("Platforms left: ");
		// With maxPlatformCount 5 and two platforms spawned, this shows "Platforms left: 3".
		int platformsLeft = maxPlatformCount-platformsUsed;
		stringBuilder.Append(platformsLeft);
		visibleTextComponent.text = stringBuilder.ToString();
		stringBuilder.Length = 0;
	}

	void Reset()
	{
		platformsUsed = 0;
		timeSpent = 0;
	}

	static public Action startCountdown;

	public void StartCountdown()
	{
		if(LevelLoader.levelChallenge == PlanetXSerializableClasses.LevelChallenge.SpeedChallenge)
		{
			StartCoroutine(Countdown());
		}
	}

	IEnumerator Countdown()
	{
		speedChallenge.SetActive(true);
		visibleTextComponent = speedChallenge.GetComponent<Text>();
		// Shows 3, 2 and 1 one second apart, then ends without changing the text.
		for (int i = 3; i > 0; i--)
		{
			visibleTextComponent.text = "Player spawns in: " + i;
			yield return new WaitForSeconds(1);
		}
		yield return null;
	}

	void OnDisable()
	{
		// Removes the handlers added in OnEnable so a disabled counter gets no events, and clears
		// startCountdown so callers no longer reach this instance.
		Events.PlayerEvent -= Events_PlayerEvent;
		Events.ObjectSpawnedEvent -= Events_ObjectSpawnedEvent;
		startCountdown = null;
	}
}
