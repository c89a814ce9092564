/*
 * Logs this object's name each time Unity reports a particle collision involving it.
 */
using UnityEngine;

public class MMParticleCollision : MonoBehaviour
{
    void OnParticleCollision(GameObject other)
    {
        Debug.Log("Collision on " + name);
    }
}
