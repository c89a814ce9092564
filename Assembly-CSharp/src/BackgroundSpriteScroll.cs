/*
 * Tiles a background material according to the object's scale and scrolls its texture offset every
 * frame at speeds set by the two scroll factors.
 */
using UnityEngine;

public class BackgroundSpriteScroll : MonoBehaviour {
	public Material backgroundMaterial;
	public float xScrollFactor;
	public float yScrollFactor;
	public float scaling = 0.1f;
	private int xTiling;
	private int yTiling;
	private float zDistance = 15;

	void Awake()
	{
		// Scene 0 keeps its own z depth, while every other scene moves the background to z 15.
		if(Application.loadedLevel == 0){
			zDistance = transform.position.z;
		}

		// Tiling is cut to whole numbers, so a scale of 25 with scaling 0.1 gives 2 tiles, not
		// 2.5.
		xTiling = (int)(transform.localScale.x * scaling);
		yTiling = (int)(transform.localScale.y * scaling);
	
		transform.position = new Vector3(transform.position.x, transform.position.y, zDistance);
	
		backgroundMaterial.mainTextureScale = new Vector2(xTiling, yTiling);
	}
	
	void Update () {
		Scroll(0.5f, 0.5f);
	}

	public void Scroll(float xValue, float yValue)
	{
		backgroundMaterial.SetTextureOffset("_MainTex", new Vector2(backgroundMaterial.mainTextureOffset.x + xValue*xScrollFactor*Time.deltaTime, backgroundMaterial.mainTextureOffset.y + yValue*yScrollFactor*Time.deltaTime));

	}
}
