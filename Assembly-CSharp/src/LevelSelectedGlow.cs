using UnityEngine;

/// <summary>
/// Moves a selection glow over the chosen level button, and parks it at (-1000,-1000,-1000) on
/// start and on every menu event.
/// </summary>
public class LevelSelectedGlow : MonoBehaviour
{
	/// <summary>
	/// Static so the static ChangePosition can reach it; the first instance to start sets it.
	/// </summary>
	static RectTransform myTransform;

	void Start()
	{
		if (myTransform == null)
		{
			myTransform = GetComponent<RectTransform>();
		}

		ChangePosition(new Vector3(-1000, -1000, -1000));
	}

	void OnEnable()
	{
		GUIManager.menuEvent += GUIManager_menuEvent;
	}

	void OnDisable()
	{
		GUIManager.menuEvent -= GUIManager_menuEvent;
	}

	void GUIManager_menuEvent (MenuState _state, System.Action _callback)
	{
		ChangePosition(new Vector3(-1000, -1000, -1000));
	}

	public static void ChangePosition(Vector3 _position)
	{
		myTransform.position = _position;
	}
}
