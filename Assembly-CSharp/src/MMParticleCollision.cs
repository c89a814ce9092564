using UnityEngine;

public class MMParticleCollision : MonoBehaviour
{
    void OnParticleCollision(GameObject test)
    {
        Debug.Log("Collision on " + name);
    }
}
