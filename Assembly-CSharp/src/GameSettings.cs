/*
 * Holds four public float values set in the Unity inspector; no behaviour.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour 
{
	public float pauseUnfoldTime;
	public float pauseFoldTime;

	public float foldDelay;

	public float menuDisableDelay;
}
