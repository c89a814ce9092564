/*
 * Holds public float timing values, set per instance in the Unity inspector, that the inline
 * comments group into GUI, world and specific-world settings. The class has no methods and reads
 * none of these values itself.
 */
using UnityEngine;

public class Settings : MonoBehaviour 
{
	// GUI
	public float buttonFadeTime;
	/// <summary>
	/// Most values come in time and delay pairs for each animation step.
	/// </summary>
	public float buttonFadeDelay;
	public float buttonUnfadeTime;
	public float buttonUnFadeDelay;

	public float remainingFadeTime;
	public float remainingFadeDelay;
	public float remainingUnfadeTime;
	public float remainingUnfadeDelay;

	public float optionsExtensionTime;
	public float optionsExtensionDelay;
	public float optionsRetractionTime;
	public float optionsRetractionDelay;

	public float canvasChangeDelay;

	public float creditsSlideTime;
	public float creditsSlideDelay;
	public float canvasDisableDelay;

	public float worldFadeTime;
	public float worldFadeDelay;

	// world
	public float worldSlideTime;
	public float worldSlideDelay;
	
	public float foldTime;
	public float foldDelay;
	public float unfoldTime;
	public float unfoldDelay;
	public float enableButtonDelay;
	public float disableButtonDelay;
	public float levelAppearanceTime;
	public float levelAppearanceDelay;

	//specificWorld
	public float specificWorldFadeTime;
}
