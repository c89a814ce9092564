// Stand-in for the game's ad service (PXAds): no ad is ever shown; LevelCompleted calls back at once.
using UnityEngine;

public class PXAds : MonoBehaviour
{
	public static PXAds instance;

	void Awake()
	{
		instance = this;
	}

	public void PlayerDeath()
	{
	}

	public void LevelCompleted(ChangeScene _callback)
	{
		_callback();
	}
}
