/*
 * Shows the attached Image as soon as the object wakes, then deactivates the whole object two
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoHideIonLogo : MonoBehaviour {

	// Use this for initialization
	void Awake()
	{
		StartCoroutine(AutoHide());
	}

	IEnumerator AutoHide()
	{
		GetComponent<Image>().enabled = true;
		yield return new WaitForSeconds(2);
		gameObject.SetActive(false);
		yield return null;
	}
}
