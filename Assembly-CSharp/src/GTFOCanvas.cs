/*
 * Hides the Canvas while editing a scene and shows it in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GTFOCanvas : MonoBehaviour
{
	void OnEnable()
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			GetComponent<Canvas>().enabled = false;
		}
		else
		{
			GetComponent<Canvas>().enabled = true;
		}
	}
}
