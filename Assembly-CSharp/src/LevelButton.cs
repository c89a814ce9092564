/*
 * Component for a level button that declares an Image field and has an empty Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	Image image;
	void Awake () {
	}
}
