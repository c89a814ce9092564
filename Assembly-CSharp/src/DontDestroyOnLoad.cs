/*
 * Keeps the first instance alive across scene loads and destroys any later copy as it wakes.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	static DontDestroyOnLoad single;
	void Awake () {
		if(single != null)
		{
			Destroy(this.gameObject);
			return;
		}
		single = this;

		DontDestroyOnLoad(this.gameObject);
	}
}
