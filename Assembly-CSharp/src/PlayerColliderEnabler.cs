/*
 * Keeps one PolygonCollider2D active at a time to match the sprite the parent SpriteRenderer
 * shows. Update detects a sprite change, and HandleCollider disables the current collider and
 * enables the one paired with that sprite in walkSpriteColliders, or idleCollider when none
 * matches. SpriteCollider is the serializable sprite and collider pair edited in the inspector.
 */
using System;
using UnityEngine;

public class PlayerColliderEnabler : MonoBehaviour 
{
	public PolygonCollider2D idleCollider;
	public SpriteCollider[] walkSpriteColliders;

	private PolygonCollider2D currentCollider;
	private Sprite currentSprite;
	private SpriteRenderer spriteRenderer;

	bool foundSprite = false;
	
	void Awake()
	{
		spriteRenderer = GetComponentInParent<SpriteRenderer>();
		currentCollider = idleCollider;
		// The starting sprite is recorded, so HandleCollider first runs only when the sprite
		// changes; until then the colliders stay as the scene set them.
		currentSprite = spriteRenderer.sprite;
	}

	void Update () 
	{
		if(!spriteRenderer)
			return;

		if(currentSprite != spriteRenderer.sprite)
		{
			currentSprite = spriteRenderer.sprite;
			HandleCollider(currentSprite);
		}
	}

	public void HandleCollider(Sprite sprite)
	{
		currentCollider.enabled = false;
		currentCollider = idleCollider;

		foundSprite = false;

		// The first matching entry wins if a sprite is listed more than once.
		for(int i = 0; i < walkSpriteColliders.Length; ++i)
		{
			if(sprite == walkSpriteColliders[i].sprite)
			{
				currentCollider = walkSpriteColliders[i].collider;
				foundSprite = true;
				break;
			}
		}
		
		// Turn on new collider
		if(foundSprite)
			currentCollider.enabled = true;
		else
			idleCollider.enabled = true;
	}
}

[Serializable]
public class SpriteCollider
{
	public Sprite sprite;
	public PolygonCollider2D collider;
}
