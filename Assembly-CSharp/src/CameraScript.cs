using UnityEngine;
using System.Collections;

/// <summary>
/// Script for camera.
/// Movement is clamped to anchors.
/// <para>Name: CameraScript</para>
/// <para>Version: 1.0</para>
/// <para>Edits: 4.12.2013 Initial version with clamping and tracking support</para>
/// </summary>
public class CameraScript : MonoBehaviour
{
    /// <summary>
    /// Camera's target
    /// </summary>
    private Transform target;

    /// <summary>
    /// Movement script for target
    /// </summary>
    private PlayerMovement playerMovement;

    [SerializeField]
    private AnchorPoint anchorTopLeft;

    [SerializeField]
    private AnchorPoint anchorBottomRight;

    /// <summary>
    /// Distance of the camera on z-axis
    /// </summary>
    private float cameraZDistance;

    /// <summary>
    /// Actual dimensions of the level
    /// </summary>
    public static Rect levelRect;

    /// <summary>
    /// Speed of camera panning on y-axis
    /// </summary>
    [Range(1, 10)]
    public float panSpeed;


    private float yOffset;


    /// <summary>
    /// How is the screen ratio
    /// </summary>
    private float screenRatio;

    /// <summary>
    /// Setup values and subscribe to events
    /// </summary>
    private void Awake()
    {
        levelRect = new Rect(
            anchorTopLeft.anchor.position.x,
            anchorBottomRight.anchor.position.y,
            anchorBottomRight.anchor.position.x - anchorTopLeft.anchor.position.x,
            anchorTopLeft.anchor.position.y - anchorBottomRight.anchor.position.y);

        cameraZDistance = transform.position.z;

        if (cameraZDistance == 0)
        {
            cameraZDistance = -10f;
        }

        Events.ObjectSpawnedEvent += Events_ObjectSpawnedEvent;
    }

    private void OnDisable()
    {
        Events.ObjectSpawnedEvent -= Events_ObjectSpawnedEvent;
        StopAllCoroutines();
    }

    private void OnDrawGizmos()
    {
        if (anchorTopLeft.anchor != null && anchorBottomRight.anchor != null)
        {
            var p1 = anchorTopLeft.anchor.localPosition;
            var p2 = new Vector3(anchorBottomRight.anchor.localPosition.x, anchorTopLeft.anchor.localPosition.y);
            var p3 = new Vector3(anchorTopLeft.anchor.localPosition.x, anchorBottomRight.anchor.localPosition.y);
            var p4 = anchorBottomRight.anchor.localPosition;

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(p1, p2);
            Gizmos.DrawLine(p2, p4);
            Gizmos.DrawLine(p4, p3);
            Gizmos.DrawLine(p3, p1);
        }
        else
        {
            Debug.LogWarning("Add Camera Anchors and add them to the camera");
        }
    }

    /// <summary>
    /// Sets up the target for the camera to track
    /// </summary>
    /// <param name="type">What type of object was spawned</param>
    /// <param name="gameObject">GameObject reference</param>
    private void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
    {
        if (type == ObjectTypes.Player)
        {
            target = gameObject.GetComponent<Transform>();
            playerMovement = gameObject.GetComponentInChildren<PlayerMovement>();
            StartCoroutine(TrackPlayer());
        }
    }

    public void SetSpawn(Vector3 spawnPosition)
    {
        transform.position = ClampPosition(spawnPosition, Camera.main.orthographicSize);
    }

    /// <summary>
    /// Tracks target with clamping
    /// </summary>
    private IEnumerator TrackPlayer()
    {
        var cameraSize = Camera.main.orthographicSize;
        while (target != null)
        {
            transform.position = CalculateNewPosition(cameraSize);
            yield return null;
        }
    }

    private Vector3 CalculateNewPosition(float size)
    {
        var newPosition = target.position;
        return ClampPosition(newPosition, size);
    }

    private Vector3 ClampPosition(Vector3 newPosition, float cameraSize)
    {
        float yDiff = 0;
        var height = cameraSize * 2;
        screenRatio = ((float)Screen.width / (float)Screen.height);
        var width = screenRatio * height;

        newPosition.x = Mathf.Clamp(newPosition.x,
            anchorTopLeft.anchor.position.x + width / 2,
            anchorBottomRight.anchor.position.x - width / 2);

        if (playerMovement)
        {
            if (playerMovement.velocity.y < -0.01f)
            {
                var yOff = -Mathf.Lerp(1f, 4f, -playerMovement.velocity.y / 0.4f);
                if (Mathf.Abs(yOff - yOffset) < .2f)
                {
                    yOffset = yOff;
                }
            }
            else
            {
                if (yOffset <= -1f)
                {
                    yOffset += (panSpeed * Time.deltaTime);
                }

                if (yOffset > -1f)
                {
                    yOffset -= (panSpeed * Time.deltaTime);
                }
            }

            yDiff = playerMovement.velocity.y;
            newPosition.y += yOffset;
        }

        newPosition.y = Mathf.Clamp(newPosition.y,
            anchorBottomRight.anchor.position.y + cameraSize,
            anchorTopLeft.anchor.position.y - cameraSize);

        newPosition.z = cameraZDistance;
        return newPosition;
    }
}
