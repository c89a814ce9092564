/*
 * Defines the menu event and scene-change delegate signatures and the MenuState values that menu
 * events carry, such as Menu, which resets the joystick.
 */
using UnityEngine;

public delegate void MenuEvent(MenuState _state, System.Action _callback);

public delegate void ChangeScene();

public enum MenuState
{
    None = 0,
	LevelSelect_Surface,
    LevelSelect_Cave,
    LevelSelect_Ice,
    LevelSelect_Fire,
	Account_Creation,
    Account_Login,
	Account_Messages,
	Leaderboard,
	Menu,
    Level_Select,
    Explore_Mode,
    Speed_Mode,
    Platform_Mode,
    Level_Exit,
    Restart,
    NextLevel,
    StartMenu,
    Resume
}
