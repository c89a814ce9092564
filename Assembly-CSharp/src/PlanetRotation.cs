using UnityEngine;

public class PlanetRotation : MonoBehaviour {

    public float yRotation;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, yRotation * Time.unscaledDeltaTime, 0));
    }
}
