/*
 * Limits a 2D box's proposed movement so it stops at solid colliders. After Init, each Move call
 * builds two test areas from the collider bounds: one shifted by the y step and one by the x step.
 * Each area is narrowed slightly across its axis. Physics2D.OverlapArea is queried for each area;
 * when it finds a hit, that step is cut to the gap to the hit collider. The vertical check runs
 * first and sets the grounded, above and platform flags.
 */
using UnityEngine;

/// <summary>
/// Supports collision physics with an overlap area
/// </summary>
public class OverlapAreaCollision
{
    /// <summary>
    /// Set in Init; every other method reads it, so Init must come before Move.
    /// </summary>
    private BoxCollider2D boxCollider;
    private LayerMask layerMasksToCheck;

    private Vector2 yAreaTop;
    private Vector2 yAreaBottom;
    private Vector2 xAreaTop;
    private Vector2 xAreaBottom;

    private Transform boxTransform;


    /// <summary>
    /// Indicates if the box is grounded or not
    /// </summary>
    public bool grounded { get; private set; }

    /// <summary>
    /// Indicates if the box is colliding above or not
    /// </summary>
    public bool collidingAbove { get; private set; }

    /// <summary>
    /// Indicates if it is touching a platform
    /// </summary>
    public bool collidingWithPlatform { get; private set; }

    /// <summary>
    /// Sets up the collider and the layers to check
    /// </summary>
    public void Init(BoxCollider2D _collider, LayerMask _ground)
    {
        boxCollider = _collider;
        boxTransform = boxCollider.transform;

        layerMasksToCheck = _ground;
    }

    /// <summary>
    /// Both areas come from the full proposed move before either axis is adjusted; z passes through
    /// unchanged.
    /// </summary>
    public Vector2 Move(Vector3 _moveDirection)
    {
        CalculateAreas(_moveDirection);

        _moveDirection.y = YMovement(_moveDirection);
        _moveDirection.x = XMovement(_moveDirection);

        return _moveDirection;
    }

    /// <summary>
    /// Performs horizontal movement
    /// </summary>
    private float XMovement(Vector2 _direction)
    {
        // A zero x step skips the query.
        if (_direction.x == 0)
        {
            return 0f;
        }

        Collider2D xOverlap;
        // OverlapArea returns one overlapping collider or null; the assignment inside the if
        // relies on Unity's object-to-bool conversion.
        if (xOverlap = Physics2D.OverlapArea(xAreaTop, xAreaBottom, layerMasksToCheck))
        {
            Transform xTransform;
            if (xTransform = xOverlap.transform)
            {
                // A positive value means the obstacle's centre lies to the left of the box.
                var edgeDist = boxTransform.position.x - xTransform.position.x;
                float dist;
                if (edgeDist > 0)
                {
                    // The gap between facing edges. Example: box min x 2.0 and obstacle max x 1.7
                    // give a gap of 0.3.
                    dist = boxCollider.bounds.min.x - xOverlap.bounds.max.x;
                }
                else
                {
                    dist = xOverlap.bounds.min.x - boxCollider.bounds.max.x;
                }

                // The step is cut only when moving toward the obstacle. Example: an obstacle on
                // the left with a step of -0.5 and a gap of 0.3 becomes about -0.3, slightly
                // scaled down.
                if (Mathf.Sign(edgeDist) != Mathf.Sign(_direction.x))
                {
                    _direction.x = dist * Mathf.Sign(_direction.x) * (1f - Physics.defaultContactOffset);
                }
            }
        }
        return _direction.x;
    }

    /// <summary>
    /// Performs vertical movement
    /// </summary>
    private float YMovement(Vector2 _direction)
    {
        Collider2D yOverlap;
        if (yOverlap = Physics2D.OverlapArea(yAreaTop, yAreaBottom, layerMasksToCheck))
        {
            Transform yTransform;
            if (yTransform = yOverlap.transform)
            {
                var edgeDist = boxTransform.position.y - yTransform.position.y;
                float dist;
                if (edgeDist > 0)
                {
                    dist = boxCollider.bounds.min.y - yOverlap.bounds.max.y;
                }
                else
                {
                    dist = yOverlap.bounds.min.y - boxCollider.bounds.max.y;
                }
                // Unlike the x check, this cuts the step in either direction. Example: box min y
                // 1.0, platform max y 0.8 and a step of -0.5 become about -0.2.
                _direction.y = dist * Mathf.Sign(_direction.y) * (1f - Physics.defaultContactOffset);
                // Layer index 9 alone sets the platform flag.
                collidingWithPlatform = yOverlap.gameObject.layer == 9 ? true : false;
                // The obstacle's centre below the box means grounded; otherwise the box is hitting
                // something above.
                grounded = edgeDist > 0 ? true : false;
                collidingAbove = edgeDist > 0 ? false : true;
                return _direction.y;
            }
        }
        // With no overlap, all three flags clear and the y step is kept.
        grounded = false;
        collidingAbove = false;
        collidingWithPlatform = false;
        return _direction.y;
    }

    /// <summary>
    /// Calculates areas for current and future distance
    /// </summary>
    private void CalculateAreas(Vector2 _direction)
    {
        // Each rect is shifted along one axis only, so each axis is tested on its own.
        var yDistance = GetNewCollisionRect(_direction, true);
        var xDistance = GetNewCollisionRect(_direction, false);
        // The 0.04 margin trims the sides across each axis, so a floor under the box does not
        // block sideways motion and a wall beside it does not block vertical motion.
        var offSet = 0.04f;
        xAreaTop = new Vector2(xDistance.xMin, xDistance.yMin + offSet);
        xAreaBottom = new Vector2(xDistance.xMax, xDistance.yMax - offSet);
        yAreaTop = new Vector2(yDistance.xMin + offSet, yDistance.yMin);
        yAreaBottom = new Vector2(yDistance.xMax - offSet, yDistance.yMax);
    }

    /// <summary>
    /// This class is not a MonoBehaviour, so its owner must call this. It draws the last computed
    /// areas: x in magenta and y in blue.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(xAreaTop, new Vector3(xAreaBottom.x, xAreaTop.y, 0));
        Gizmos.DrawLine(xAreaTop, new Vector3(xAreaTop.x, xAreaBottom.y, 0));
        Gizmos.DrawLine(xAreaBottom, new Vector3(xAreaTop.x, xAreaBottom.y, 0));
        Gizmos.DrawLine(xAreaBottom, new Vector3(xAreaBottom.x, xAreaTop.y, 0));

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(yAreaTop, new Vector3(yAreaBottom.x, yAreaTop.y, 0));
        Gizmos.DrawLine(yAreaTop, new Vector3(yAreaTop.x, yAreaBottom.y, 0));
        Gizmos.DrawLine(yAreaBottom, new Vector3(yAreaTop.x, yAreaBottom.y, 0));
        Gizmos.DrawLine(yAreaBottom, new Vector3(yAreaBottom.x, yAreaTop.y, 0));
    }

    /// <summary>
    /// Projects a 2d rect from bounds and moves it
    /// </summary>
    /// <param name="_direction">Direction to move</param>
    /// <param name="_vertical">Is the move vertical</param>
    private Rect GetNewCollisionRect(Vector2 _direction, bool _vertical)
    {
        // The rect has the size of the bounds, with its min corner moved by one component of the
        // step.
        return new Rect(
            boxCollider.bounds.min.x + (_vertical ? 0 : _direction.x),
            boxCollider.bounds.min.y + (_vertical ? _direction.y : 0),
            boxCollider.bounds.size.x,
            boxCollider.bounds.size.y);
    }
}
