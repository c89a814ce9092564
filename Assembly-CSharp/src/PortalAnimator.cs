/*
 * Passes the exit flag and the current scene index to the portal's Animator on Awake.
 */
using UnityEngine;

public class PortalAnimator : MonoBehaviour 
{
	public bool isExit;
	public Animator animator;
	void Awake()
	{
		animator.SetBool ("IsExit", isExit);
		animator.SetInteger("Current Level", Application.loadedLevel);
	}
}
