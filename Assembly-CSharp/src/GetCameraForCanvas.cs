using UnityEngine;

public class GetCameraForCanvas : MonoBehaviour
{
	void OnLevelWasLoaded(int _i)
	{
		GetComponent<Canvas>().worldCamera = Camera.main;
	}
}
