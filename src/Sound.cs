using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Classe per la gestione di un suono contenente tutte le impostazioni del caso.
/// </summary>
[Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;
    public bool loop;

    /// <summary>
    /// Hidden because the AudioSource is assigned at runtime, not in the Inspector.
    /// </summary>
    [HideInInspector]
    public AudioSource source;
    public AudioMixerGroup mixerGroup;

    /// <summary>
    /// Pitch defaults to 1, the unaltered playback rate, so new entries sound normal.
    /// </summary>
    public float pitch = 1;
}
