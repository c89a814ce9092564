using UnityEngine;
using System;

[Serializable]
public class Parallax
{
    public Material layer;
    public float xScrollFactor;
    public float yScrollFactor;

    public void Scroll(float xValue, float yValue)
    {
        layer.SetTextureOffset("_MainTex",
            new Vector2(layer.mainTextureOffset.x - xValue * xScrollFactor,
            layer.mainTextureOffset.y - yValue * yScrollFactor));
    }
}

/// <summary>
/// Handles background rendering and parallax scrolling
/// Level type passed in level loader
/// <para>Name: ParallaxScript</para>
/// <para>Version(2): 18.05.2014 Rewrote some part of the script, shuffled the layers variable around a bit.
/// Added SetWorld() function that can set up a new world on call.
/// Added Awake() to check for layers and set the layer visibilities </para>
/// </summary>
public class ParallaxScript : MonoBehaviour
{
    /// <summary>
    /// All the Layers in the Front/PX object. The layers need to be inside a layer of their own.
    /// </summary>
    public Parallax[] parallaxLayers;

    public Texture2D earth;
    public Texture2D ice;
    public Texture2D fire;

    /// <summary>
    /// The layers, with the "GameObject" -tag, in the background.
    /// </summary>
    public GameObject[] layers;

    private Transform theCamera;
    private Vector3 previousPosition;
    private float xPositionDifference;
    private float yPositionDifference;

    /// <summary>
    /// Sets the Z-position of the ParallaxManager to 20.
    /// Finds the camera and its transform.
    /// Sets up the background layers and hides them
    /// </summary>
    void Awake()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 20);
        theCamera = Camera.main.transform;
        for (var i = 0; i < layers.Length; i++)
        {
            layers[i].GetComponent<MeshRenderer>().sortingLayerName = "Background";
            layers[i].GetComponent<MeshRenderer>().sortingOrder = -5;
            layers[i].SetActive(false);
        }
    }

    void Update()
    {
        xPositionDifference = previousPosition.x - theCamera.position.x;
        yPositionDifference = previousPosition.y - theCamera.position.y;

        parallaxLayers[0].Scroll(xPositionDifference, yPositionDifference);

        previousPosition = theCamera.position;
    }

    /// <summary>
    /// This function sets up the world with the correct variables
    /// </summary>
    /// <param name="world">
    /// Type of world.
    /// </param>
    public void SetWorld(LevelSettings.LevelType world)
    {
        Texture2D worldTexture = null;
        switch (world)
        {
            case LevelSettings.LevelType.SURFACE:
                break;
            case LevelSettings.LevelType.CAVE:
                worldTexture = earth; 
                break;
            case LevelSettings.LevelType.ICE:
                worldTexture = ice;
                break;
            case LevelSettings.LevelType.FIRE:
                worldTexture = fire;
                break;
            default:
                break;
        }

        layers[0].SetActive(worldTexture != null);
        parallaxLayers[0].layer.mainTexture = worldTexture;
    }
}
