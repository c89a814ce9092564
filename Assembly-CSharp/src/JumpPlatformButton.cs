/*
 * Drives PlayerMovement's jump flags from a UI button press and release, tinting the button while
 * held. Player code can call the static PlayerGrounded to switch the button's sprite between the
 * jump and platform images.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JumpPlatformButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
    public Image myImage;
    public Color pressedColor;
    Color originalColor = new Color();
    public Sprite jump;
    public Sprite platform;
    /// <summary>
    /// Assigned with = in Start, so only the most recently started button receives grounded
    /// updates.
    /// </summary>
    public static System.Action<bool> PlayerGrounded;

	void Start () 
	{
        originalColor = myImage.color;
        // Forces full opacity so releasing always restores a visible button even if it began
        // semi-transparent.
        originalColor.a = 1f;
        PlayerGrounded = this.Grounded;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		PlayerMovement.jumpKeyDown = true;
		PlayerMovement.jumpKeyUp = false;
        myImage.color = pressedColor;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		PlayerMovement.jumpKeyUp = true;
        PlayerMovement.jumpKeyDown = false;
        myImage.color = originalColor;
	}

    void Grounded(bool _grounded)
    {
        myImage.sprite = _grounded == true ? jump : platform;
    }
}
