/*
 * Runs in the editor as well as in play, and on enable deletes every transform whose world
 * position matches one visited earlier, recording the direct child count before and after.
 */
using UnityEngine;
[ExecuteInEditMode]
public class CheckTilePositions : MonoBehaviour {
	Transform[] allTiles;
	Transform myTransform;
	public int childCountStart;
	public int childCountEnd;
	void OnEnable () {
		allTiles = GetComponentsInChildren<Transform>();
		childCountStart = transform.childCount;
		for (int i = 0; i < allTiles.Length; i++) {
			for(int k = 0; k < allTiles.Length; k++)
			{
				// Destroyed objects compare equal to null, so entries removed earlier are skipped,
				// and of each matching pair the one found first in the hierarchy survives.
				if(i != k && allTiles[i] != null && allTiles[k] != null)
				{
					if(allTiles[i].position == allTiles[k].position)
					{
						DestroyImmediate(allTiles[k].gameObject);
					}
				}
			}
		}
		childCountEnd = transform.childCount;
	}

	void OnDisable()
	{
		allTiles = null;
	}
}
