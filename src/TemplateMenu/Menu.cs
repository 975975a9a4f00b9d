/*
 * Runs an options menu wired to UI events: it toggles fullscreen and vsync, turns slider values
 * into mixer volumes, loads scenes, quits and forwards click sounds. Settings are read from
 * PlayerPrefs when the component is enabled and applied to the sliders, mixers, toggles and screen
 * and quality settings. They are written back when it is disabled. The volume keys serve as both
 * PlayerPrefs keys and exposed mixer parameter names.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

namespace TemplateMenu
{
    public class Menu : MonoBehaviour
    {
        // Save Data Setting
        public const string FULLSCREEN_KEY = "Fullscreen";
        public const string VSYNC_KEY = "Vsync";
        public const string MUSICVOLUME_KEY = "MusicVolume";
        public const string EFFECTSVOLUME_KEY = "EffectsVolume";

        [Header("Reference music")]
        [SerializeField] private Slider sliderMusic;
        [SerializeField] private Slider sliderEffects;
        [SerializeField] private AudioMixer audioMixerMusic;
        [SerializeField] private AudioMixer audioMixerEffects;

        [Header("Variable music")]
        [SerializeField, Range(0, 1)] private float volumeMusic;
        [SerializeField, Range(0, 1)] private float volumeEffects;

        [Header("Reference setting")]
        [SerializeField] private Toggle fullscreen;
        [SerializeField] private Toggle vsync;

        private void OnEnable()
        {
            // Load
            LoadOptionSetting();
        }

        private void OnDisable()
        {
            // Save 
            SaveOptionSetting();
        }

        /// <summary>
        /// Flips the current mode without reading the toggle, so it must run exactly once per
        /// toggle change to stay in step.
        /// </summary>
        public void FullscreenOptionSetting()
        {
            Screen.fullScreen = !Screen.fullScreen;
        }

        public void VsyncOptionSetting()
        {
            // Any nonzero count, not only 1, is treated as on and switched off.
            if (QualitySettings.vSyncCount != 0)
            {
                QualitySettings.vSyncCount = 0;
            }
            else
            {
                QualitySettings.vSyncCount = 1;
            }
        }

        public void OnChangeSliderMusic()
        {
            volumeMusic = sliderMusic.value;

            // Converts the linear value to decibels: 0.5 gives about -6.02 dB and 1 gives 0 dB.
            audioMixerMusic.SetFloat(MUSICVOLUME_KEY, Mathf.Log10(volumeMusic) * 20);
        }

        public void OnChangeSliderEffect()
        {
            volumeEffects = sliderEffects.value;

            audioMixerEffects.SetFloat(EFFECTSVOLUME_KEY, Mathf.Log10(volumeEffects) * 20);
        }

        /// <summary>
        /// Volumes are saved from the fields rather than the sliders. The toggles are stored as 1
        /// or 0.
        /// </summary>
        public void SaveOptionSetting()
        {
            PlayerPrefs.SetFloat(MUSICVOLUME_KEY, volumeMusic);
            PlayerPrefs.SetFloat(EFFECTSVOLUME_KEY, volumeEffects);
            PlayerPrefs.SetInt(FULLSCREEN_KEY, fullscreen.isOn ? 1 : 0);
            PlayerPrefs.SetInt(VSYNC_KEY, vsync.isOn ? 1 : 0);
        }

        public void LoadOptionSetting()
        {
            if (PlayerPrefs.HasKey(MUSICVOLUME_KEY))
            {
                // Clamped so a stored value outside 0 to 1 cannot reach the slider or the decibel
                // conversion.
                volumeMusic = Mathf.Clamp01(PlayerPrefs.GetFloat(MUSICVOLUME_KEY));

                if (sliderMusic != null)
                {
                    // SetValueWithoutNotify keeps the slider's change event from firing during the
                    // load.
                    sliderMusic.SetValueWithoutNotify(volumeMusic);
                }
            }
            else
            {
                // With nothing saved, volume defaults to the slider's maximum, or to 1 when no
                // slider is assigned.
                volumeMusic = sliderMusic != null ? sliderMusic.maxValue : 1;

                if (sliderMusic != null)
                {
                    sliderMusic.SetValueWithoutNotify(volumeMusic);
                }
            }
            // The mixer is set in both branches, so it always matches the loaded value.
            audioMixerMusic.SetFloat(MUSICVOLUME_KEY, Mathf.Log10(volumeMusic) * 20);

            if (PlayerPrefs.HasKey(EFFECTSVOLUME_KEY))
            {
                volumeEffects = Mathf.Clamp01(PlayerPrefs.GetFloat(EFFECTSVOLUME_KEY));

                if (sliderEffects != null)
                {
                    sliderEffects.SetValueWithoutNotify(volumeEffects);
                }
            }
            else
            {
                volumeEffects = sliderEffects != null ? sliderEffects.maxValue : 1;
                
                if (sliderEffects != null)
                {
                    sliderEffects.SetValueWithoutNotify(volumeEffects);
                }
            }
            audioMixerEffects.SetFloat(EFFECTSVOLUME_KEY, Mathf.Log10(volumeEffects) * 20);

            if (PlayerPrefs.HasKey(FULLSCREEN_KEY))
            {
                // Only a stored 1 counts as on; a missing key means off. The screen mode is set
                // after the toggle's handler has flipped it, so it matches the saved choice.
                Screen.fullScreen = fullscreen.isOn = PlayerPrefs.GetInt(FULLSCREEN_KEY) == 1;
            }
            else
            {
                // The screen mode is not assigned directly here; only the toggle is turned off.
                fullscreen.isOn = false;
            }

            if (PlayerPrefs.HasKey(VSYNC_KEY))
            {
                // The assignment inside the condition gives the toggle the saved state, and that
                // same state selects vSyncCount. With no saved key, neither is changed.
                if (vsync.isOn = PlayerPrefs.GetInt(VSYNC_KEY) == 1)
                {
                    QualitySettings.vSyncCount = 1;
                }
                else
                {
                    QualitySettings.vSyncCount = 0;
                }
            }
        }

        /// <summary>
        /// Takes a build index and replaces the current scene.
        /// </summary>
        public void ChangeScene(int index)
        {
            SceneManager.LoadScene(index);
        }

        public void QuitGame()
        {
            Application.Quit();
        }


        /// <summary>
        /// Hands the sound name to Audio.OnAudio. The null-conditional call makes this a no-op when
        /// nothing is subscribed.
        /// </summary>
        public void SoundOnClinck(string audio)
        {
            Audio.OnAudio?.Invoke(audio);
        }
    }
}
