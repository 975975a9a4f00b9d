using System;
using UnityEngine;

/// <summary>
/// Listens to Audio.OnAudio while enabled and plays the Sound of the name it is given.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [SerializeField] private Sound[] sounds;

    /// <summary>
    /// Each Sound gets its own AudioSource with its settings.
    /// </summary>
    private void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.pitch = s.pitch;
            s.source.outputAudioMixerGroup = s.mixerGroup;
        }
    }

    private void OnEnable()
    {
        Audio.OnAudio += Play;
    }

    private void OnDisable()
    {
        Audio.OnAudio -= Play;
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found");
            return;
        }
        s.source.Play();
    }
}
