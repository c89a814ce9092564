/*
 * Sequences menu changes as a static state machine built on one event. Leaving a state fires
 * menuEvent for the old state with StartCurrent as the callback. StartCurrent fires menuEvent for
 * the new state with CurrentCompleted, which clears the busy flag.
 */
using UnityEngine;
using System;

public class GUIManager
{
	public static event System.Action<bool> buttonEvent;
	public static event MenuEvent menuEvent;
	public static MenuState currentState { get; private set; }
	private static bool active = false;

	public static void ChangeMenuState(MenuState _state)
	{
		// Requests are dropped, not queued, while a change is in progress or when the state is
		// already current.
		if (_state != currentState && !active)
		{
			active = true;
			if (currentState != MenuState.None)
			{
				ExitCurrent(currentState, _state);
			}
			else
			{
				currentState = _state;
				StartCurrent();
			}
		}
	}

	static void ExitCurrent(MenuState _oldState, MenuState _newState)
	{
		// currentState is set to the new state before the exit event fires, so handlers already
		// see it during the exit step.
		currentState = _newState;
		menuEvent(_oldState, StartCurrent);
	}

	static void StartCurrent()
	{
		menuEvent(currentState, CurrentCompleted);
	}

	static void CurrentCompleted()
	{
		active = false;
	}
}
