/*
 * Kills the player when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class KillPlayerTrigger : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			other.GetComponentInParent<Player>().KillPlayer();
		}
	}
}
