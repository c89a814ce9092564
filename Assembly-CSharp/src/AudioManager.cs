/*
 * Keeps a list of registered sound-effect AudioSources and mutes or unmutes them from the sfx
 * option. Awake publishes the component as the static instance. Registering a source applies the
 * current option right away. UpdateSources reapplies the option to every registered source once
 * the option has changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    List<AudioSource> sfxSources = new List<AudioSource>();
    void Awake()
    {
        instance = this;
    }
    public void UpdateSources()
    {
        foreach(AudioSource _source in sfxSources)
        {
            // Needs Options.optionSettings to be set before it is called, because it is read here
            // without a null check.
            _source.mute = !Options.optionSettings.sfx;
        }
    }
    public void RegisterAudioSource(AudioSource _audioSource)
    {
        AddSFXSource(_audioSource);
    }
    public void DeregisterAudioSource(AudioSource _audioSource)
    {
        sfxSources.Remove(_audioSource);
    }
    void AddSFXSource(AudioSource _audioSource)
    {
        sfxSources.Add(_audioSource);
        // Before options are loaded, a new source keeps its own mute state until UpdateSources
        // runs.
        if (Options.optionSettings != null)
            _audioSource.mute = !Options.optionSettings.sfx;
    }
}
