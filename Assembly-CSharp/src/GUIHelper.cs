/*
 * Runs fade and slide animations for UI elements as coroutines that yield once per frame and
 * advance on unscaled time, so they keep running while Time.timeScale is zero. Every method sets
 * the shared active flag on entry and clears it when done. Abort raises one shared flag that the
 * next running loop to check it consumes before exiting, so with several coroutines on one helper
 * only one of them stops. After an abort each method still applies its end state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
internal class GUIHelper
{
	bool abort;
	bool active;

	public bool Active
	{
		get{return active;}
	}

	public GUIHelper()
	{

	}

	public void Abort()
	{
		abort = true;
	}

	/// <summary>
	/// Each image fades from its own current colour to that colour with alpha 1 when the target is
	/// exactly 1, or with alpha 0 for any other target. Images are enabled before fading in and
	/// disabled after fading to 0.
	/// </summary>
	public IEnumerator Fade(Image[] _images, float _duration, float _targetAlpha)
	{
		active = true;
		Color[] originalColors = new Color[_images.Length];
		Color[] targetColors = new Color[_images.Length];
		if(_targetAlpha == 1)
		{
			for(int i = 0; i < _images.Length; i++)
			{
				originalColors[i] = _images[i].color;
				targetColors[i] = _images[i].color;
				targetColors[i].a = 1;
				_images[i].enabled = true;
			}
		}
		else
		{
			for(int i = 0; i < _images.Length; i++)
			{
				originalColors[i] = _images[i].color;
				targetColors[i] = _images[i].color;
				targetColors[i].a = 0;
			}
		}
		float _t = 0;
		Color _originalColor = _images[0].color;
		Color _targetColor = _originalColor;
		_targetColor.a = _targetAlpha;		
		while(_t < _duration)
		{
			_t += Time.unscaledDeltaTime;
			for(int i = 0; i < _images.Length; i++)
			{
				// Example: with duration 0.5 and t 0.25, each image's alpha sits halfway between
				// its start and end values.
				_images[i].color = Color.Lerp(originalColors[i], targetColors[i], _t/_duration);
			}
			if(abort)
			{
				abort = false;
				break;
			}
			yield return null;
		}
		for(int i = 0; i < _images.Length; i++)
		{
			// Snaps to the exact end colour, since the last frame's t/duration may stop short of 1
			// or pass it.
			_images[i].color = Color.Lerp(originalColors[i], targetColors[i], 1);
			if(_targetAlpha == 0)
			{
				_images[i].enabled = false;
			}
		}
		active = false;
	}

	/// <summary>
	/// Unlike the image overload, every text takes the first text's colour, lerped toward that
	/// colour with the requested alpha.
	/// </summary>
	public IEnumerator Fade(Text[] _texts, float _duration, float _targetAlpha)
	{
		active = true;
		if(_targetAlpha == 1)
		{
			for(int i = 0; i < _texts.Length; i++)
			{
				_texts[i].enabled = true;
			}
		}
		float _t = 0;
		Color _originalColor = _texts[0].color;
		Color _targetColor = _originalColor;
		_targetColor.a = _targetAlpha;
		while(_t < _duration)
		{
			_t += Time.unscaledDeltaTime;
			Color _newColor = Color.Lerp(_originalColor, _targetColor, _t/_duration);
			for(int i = 0; i < _texts.Length; i++)
			{
				_texts[i].color = _newColor;
			}
			if(abort)
			{
				abort = false;
				break;
			}
			yield return null;
		}
		for(int i = 0; i < _texts.Length; i++)
		{
			_texts[i].color = Color.Lerp(_originalColor, _targetColor, 1);
			if(_targetAlpha == 0)
			{
				_texts[i].enabled = false;
			}
		}
		active = false;
	}

	/// <summary>
	/// Each element snaps to the parent's world position and gets a random sideways weight in
	/// [-100, 100] per axis and its own duration within 0.2 of _duration. The loop runs until the
	/// longest duration ends.
	/// </summary>
	public IEnumerator Move(RectTransform[] _transforms, RectTransform _parent, Vector3[] _targetPositions, float _duration, bool deActivate = false)
	{
		active = true;
		float[] _durations = new float[_transforms.Length];
		Vector2[] _weights = new Vector2[_transforms.Length];
		for(int i = 0; i < _targetPositions.Length; i++)
		{
			_transforms[i].position = _parent.position;
			_weights[i] = new Vector2(Random.Range(-100f, 100f), Random.Range(-100f, 100f));
			_durations[i] = Random.Range(_duration - 0.2f, _duration + 0.2f);
		}
		// Read after the snap to the parent, so every element shares the first element's local
		// start position.
		Vector3 _originalPosition = _transforms[0].localPosition;
		float _t = 0;
		float _weightMultiplyer = 0;
		float _maxDuration = Mathf.Max(_durations);
		while(_t <= _maxDuration)
		{
			_t += Time.unscaledDeltaTime;
			for(int i = 0; i < _transforms.Length; i++)
			{
				// Elements whose own duration has passed stay where their last frame put them.
				if(_t/_durations[i] <= 1)
				{
					// A sine arc that is 0 at both ends and peaks at 2 halfway. For a 1 s duration
					// at t 0.5, sin(90°) gives 2, pushing an element up to 200 units off its
					// straight path.
					_weightMultiplyer = 2*Mathf.Sin(Mathf.Deg2Rad*((_t*180)/_durations[i]));
					if(deActivate)
					{
						_transforms[i].localPosition = Vector3.Lerp(_targetPositions[i], _originalPosition, _t/_durations[i]) + (Vector3)(_weights[i]*_weightMultiplyer);
						_transforms[i].localScale = Vector3.Lerp(Vector3.one, Vector3.zero, _t/_durations[i]);
					}
					else
					{
						_transforms[i].localPosition = Vector3.Lerp(_originalPosition, _targetPositions[i], _t/_durations[i]) + (Vector3)(_weights[i]*_weightMultiplyer);
						_transforms[i].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _t/_durations[i]);
					}
				}
			}
			yield return null;
			// Checked after the yield, so the frame's positions are already applied when an abort
			// stops the loop.
			if(abort)
			{
				abort = false;
				Debug.Log("aborting: " + _parent.gameObject.name);
				break;
			}

		}
		// When shrinking away, positions reset to the shared start and the parent is hidden.
		if(deActivate)
		{
			for(int i = 0; i < _transforms.Length; i++)
			{
				_transforms[i].localPosition = _originalPosition;
			}
			_parent.gameObject.SetActive(false);
		}
		active = false;
	}
	
	/// <summary>
	/// Plays from original to target positions when _activate is false and from target to original
	/// when true. It then snaps to that end whether it finished or was aborted.
	/// </summary>
	public IEnumerator Move(RectTransform[] _transforms, Vector3[] _originalPositions, Vector3[] _targetPositions, float _duration, bool _activate)
	{
		active = true;
		// Starting at one frame's delta skips a zero-progress first frame.
		for(float _t = Time.unscaledDeltaTime; _t < _duration; _t += Time.unscaledDeltaTime)
		{
			if(!_activate)
			{
				for(int i = 0; i < _transforms.Length; i++)
				{
					_transforms[i].localPosition = Vector3.Lerp(_originalPositions[i], _targetPositions[i], _t/_duration);
				}
			}
			else
			{
				for(int i = 0; i < _transforms.Length; i++)
				{
					_transforms[i].localPosition = Vector3.Lerp(_targetPositions[i], _originalPositions[i], _t/_duration);
				}
			}
			if(abort)
			{
				abort = false;
				break;
			}
			yield return null;
		}
		if(!_activate)
		{
			for(int i = 0; i < _transforms.Length; i++)
			{
				_transforms[i].localPosition = _targetPositions[i];
			}
		}
		else
		{
			for(int i = 0; i < _transforms.Length; i++)
			{
				_transforms[i].localPosition = _originalPositions[i];
			}
		}
		active = false;
	}
}
