using System;
using UnityEngine;

public class ShowMenu : MonoBehaviour
{
	public static Action<bool> DisplayMenuEvent;

	public GameObject menu;

	void Awake()
	{
		DisplayMenuEvent = DisplayMenu;
	}

	// Showing the menu pauses the game; the menu runs on unscaled time.
	public void DisplayMenu(bool _show)
	{
		menu.SetActive(_show);
		Time.timeScale = _show ? 0f : 1f;
	}
}
