/*
 * On any 2D trigger contact, sweeps the Image fill up to full, flips the fill origin, then drains
 * it back to empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GlowEffectTest : MonoBehaviour {
	public Image myImage;
	private Color originalColor;
	public float speed = 1.8f;
	Color targetColorAlpha = new Color(1,1,1,0);
	// Use this for initialization
	void Start () {
		myImage = GetComponent<Image>();
		originalColor = myImage.color;
	}

	void OnTriggerEnter2D (Collider2D _collider)
	{
		StartCoroutine(GlowEffect());
	}

	IEnumerator GlowEffect()
	{
		while(myImage.fillAmount < 1)
		{
			// At the default speed of 1.8, filling from zero takes about 0.56 seconds, and
			// draining at 2.7 per second about 0.37.
			myImage.fillAmount += Time.deltaTime*speed;
			yield return null;
		}
		myImage.fillOrigin = myImage.fillOrigin == 0 ? 1 : 0;
		while(myImage.fillAmount >0)
		{
			myImage.fillAmount -= Time.deltaTime*speed*1.5f;
			yield return null;
		}
		myImage.fillAmount = 0;
	}
}
