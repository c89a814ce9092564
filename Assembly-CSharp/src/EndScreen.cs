/*
 * Three seconds after waking, shows the menu again and switches the menu state to the level-exit
 * screen.
 */
using UnityEngine;
using System.Collections;

public class EndScreen : MonoBehaviour {

	// Use this for initialization
	void Awake() {
		StartCoroutine(ShowMenuDelayed());
	}

	IEnumerator ShowMenuDelayed()
	{
		yield return new WaitForSeconds(3);
		ShowMenu.DisplayMenuEvent(true);
		GUIManager.ChangeMenuState(MenuState.Level_Exit);
	}
}
