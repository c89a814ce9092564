/*
 * After each scene load, points the attached Canvas at the scene's main camera.
 */
using UnityEngine;

public class GetCameraForCanvas : MonoBehaviour
{
	void OnLevelWasLoaded(int _level)
	{
		GetComponent<Canvas>().worldCamera = Camera.main;
	}
}
