/*
 * Blends a sprite's material from material1 toward material2 by a value passed in on each call,
 * and drives smoke emission from that blend.
 */
using UnityEngine;

public class MaterialLerp : MonoBehaviour {
	public Material material1;
	public Material material2;
	public SpriteRenderer rend;
	private bool busy;
	private float currentLerp = 0;
	public ParticleSystem smoke;

	void Start()
	{
		rend = GetComponent<SpriteRenderer>();
		rend.material = material1;
	}

	public void SetGradient(float lerpValue)
	{
		// Smoke follows the blend value from the previous call, because currentLerp is updated
		// only afterward.
		if(currentLerp > 0)
		{
			if(smoke.isStopped)
			{
				smoke.Play();
			}
			if(smoke.isPlaying)
			{
				smoke.emissionRate = Mathf.Lerp(0, 8, currentLerp/1f);
			}
		}
		else
		{
			smoke.Stop();
		}
		// Rises at once to a higher input but falls only by elapsed time, so from 0.8 it takes 0.8
		// seconds of per-frame calls with lower input to reach zero.
		if(lerpValue > currentLerp)
		{
			currentLerp = lerpValue;
		}
		else
		{
			currentLerp -= Time.deltaTime;
		}
		rend.material.Lerp(material1, material2, currentLerp);
	}
}
