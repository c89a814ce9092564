/*
 * Draws a line through this object's child Image positions, revealing one point every 0.1 s after
 * a 0.65 s delay, and starts over each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DrawLines : MonoBehaviour
{
	public LineRenderer lineRenderer;
	private Transform[] _childs;

	void OnEnable()
	{
		// Image transforms are collected only on the first enable. GetComponentsInChildren also
		// includes an Image on this object itself.
		if (_childs == null)
		{
			Image[] images = GetComponentsInChildren<Image>();
			_childs = new Transform[images.Length];
			for (int i = 0; i < images.Length; i++)
			{
				_childs[i] = images[i].transform;
			}
		}

		lineRenderer.SetVertexCount(0);
		StartCoroutine(SetPoints());
	}

	void OnDisable()
	{
		// Stopping the reveal here means the next OnEnable restarts it from an empty line instead
		// of running two reveals at once.
		StopAllCoroutines();
	}

	IEnumerator SetPoints()
	{
		yield return new WaitForSeconds(.65f);
		lineRenderer.SetVertexCount(_childs.Length);

		for (int i = 0; i < _childs.Length; i++)
		{
			yield return new WaitForSeconds(.1f);
			// Depth is fixed at -5 whatever the child's z, so every point lies in one plane.
			lineRenderer.SetPosition(i, new Vector3(_childs[i].position.x, _childs[i].position.y, -5));
		}
	}
}
