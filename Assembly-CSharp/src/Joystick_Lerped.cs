/*
 * Turns a touch on a horizontal on-screen pad into left or right movement flags on PlayerMovement,
 * and slides the pad knob between two anchors to follow the finger. Pointer down and drag both go
 * through SetPad; pointer up and a GUIManager switch to the menu state return the knob to its
 * start and clear both flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystick_Lerped : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler 
{
    public RectTransform leftAnchor;
    public RectTransform rightAnchor;
    public RectTransform pad;

    Vector3 startPos;
    float distanceBetweenAnchors;
    float middlePoint;
    
	void Awake () 
    {
        startPos = pad.localPosition;

        // Maps the pad's local x, treated as an offset from the centre of a 1920-unit-wide layout,
        // to screen pixels. Example: local x 0 on a 1280-pixel screen gives 640, the screen
        // centre.
        middlePoint = ((960 + pad.localPosition.x) / 1920) * Screen.width;

        distanceBetweenAnchors = rightAnchor.localPosition.x - leftAnchor.localPosition.x;
	}

    void OnEnable()
    {
        GUIManager.menuEvent += this.GUIManager_menuEvent;
    }

    void OnDisable()
    {
        GUIManager.menuEvent -= this.GUIManager_menuEvent;
    }

    /// <summary>
    /// Resets here as well, so a finger still down when the menu opens cannot leave the player
    /// moving.
    /// </summary>
    void GUIManager_menuEvent(MenuState _state, System.Action _callback)
    {
        if (_state == MenuState.Menu)
        {
            pad.localPosition = startPos;
            PlayerMovement.rightPressed = PlayerMovement.leftPressed = false;
        }
    }

	public void OnDrag(PointerEventData data)
	{
        SetPad(data.position.x);
	}
	
	public void OnPointerUp(PointerEventData data)
	{
        pad.localPosition = startPos;
        PlayerMovement.rightPressed = PlayerMovement.leftPressed = false;
	}
	
	public void OnPointerDown(PointerEventData data)
	{
        SetPad(data.position.x);
	}

    void SetPad(float _x)
    {
        // Any touch right of middlePoint means right and anything else means left; there is no
        // neutral dead zone.
        if (_x > middlePoint)
        {
            PlayerMovement.rightPressed = true;
            PlayerMovement.leftPressed = false;
        }
        else
        {
            PlayerMovement.rightPressed = false;
            PlayerMovement.leftPressed = true;
        }

        // t = 0.5 minus the touch's offset from middlePoint over the anchor span, clamped to 0..1.
        // Example: span 200 and a touch 50 left of middle give t 0.25, a quarter of the way from
        // the left anchor.
        pad.localPosition = new Vector3(Mathf.Lerp(leftAnchor.localPosition.x, rightAnchor.localPosition.x, Mathf.Clamp(.5f - ((middlePoint - _x) / distanceBetweenAnchors), 0f, 1f)), pad.localPosition.y, pad.localPosition.z);
    }
}

[System.Serializable]
struct AnchorPoint
{
    public Transform anchor;
}
