/*
 * Loads option settings into a static property each time the component is enabled, and uses
 * defaults when loading fails. Each toggle flips one flag, refreshes the button tints and saves at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using PlanetXSerializableClasses;

public class Options : MonoBehaviour 
{
	public Image musicToggle;
	public Image sfxToggle;

	public static OptionSettings optionSettings
	{
		get;
		private set;
	}
	
	void OnEnable()
	{
		OptionSettings _optionSettings = null;

		if( !PlanetXSaving.LoadFromFile(out _optionSettings) )
		{
			optionSettings = new OptionSettings();
			optionSettings.DefaultSettings();
		}
		else
		{
			optionSettings = _optionSettings;
		}	

		SetButtons();
	}
	
	public void ToggleMusic()
	{
		optionSettings.music = !optionSettings.music;
		SetButtons();
		PlanetXSaving.SaveToFile<OptionSettings>(optionSettings);
	}
	
	public void ToggleSFX()
	{
		optionSettings.sfx = !optionSettings.sfx;
		SetButtons();
		PlanetXSaving.SaveToFile<OptionSettings>(optionSettings);
	}

	public void ToggleVibration()
	{
		optionSettings.vibration = !optionSettings.vibration;
		SetButtons();
		PlanetXSaving.SaveToFile<OptionSettings>(optionSettings);
	}

	void SetButtons()
	{
		// Toggles show full opacity when on and 40% alpha when off; vibration has no tint image
		// here.
		musicToggle.color = optionSettings.music ? new Color(1,1,1,1) : new Color(1,1,1,0.4f);
		sfxToggle.color = optionSettings.sfx ? new Color(1,1,1,1) : new Color(1,1,1,0.4f);

		if(AmbiencePlayer.instance != null)
		{
			// Runs on every refresh, including the one after loading in OnEnable.
			AmbiencePlayer.instance.ToggleMute();
		}
	}
}
