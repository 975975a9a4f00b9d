/*
 * Holds one static delegate field that callers invoke with a sound name.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Audio {
    public static AudioControl OnAudio;

    public delegate void AudioControl(string name);
}
