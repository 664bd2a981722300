/*
 * Applies saved sound and music volumes (0 to 1, default 1) to two mixers, and lets the sliders
 * change them live. Both values are saved when either slider is released.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioConfig : MonoBehaviour
{
    public AudioMixer soundAudioMixer;
    public AudioMixer bgmAudioMixer;
    public ColliderSlider soundConfigSlider;
    public ColliderSlider bgmConfigSlider;

    public float soundVolume;
    public float bgmVolume;

    /// <summary>
    /// Zero maps to -1000 dB to mute. Other values map linearly from -25 to 0 dB, so 0.5 gives
    /// -12.5.
    /// </summary>
    float getDb(float value)
    {
        if (value == 0) return -1000;
        return Mathf.Lerp(-25, 0, value);
    }

    void Start()
    {
        soundAudioMixer.SetFloat("volumeConfig", getDb(soundVolume = FileBasedPrefs.GetFloat("audio.soundVolume", 1)));
        bgmAudioMixer.SetFloat("volumeConfig", getDb(bgmVolume = FileBasedPrefs.GetFloat("audio.bgmVolume", 1)));

        if (soundConfigSlider)
        {
            soundConfigSlider.fill = soundVolume;
            // The assignment inside the call keeps soundVolume current for SaveConfig.
            soundConfigSlider.onValue = v => soundAudioMixer.SetFloat("volumeConfig", getDb(soundVolume = v));
            soundConfigSlider.onRelease = SaveConfig;
        }
        if (bgmConfigSlider)
        {
            bgmConfigSlider.fill = bgmVolume;
            bgmConfigSlider.onValue = v => bgmAudioMixer.SetFloat("volumeConfig", getDb(bgmVolume = v));
            bgmConfigSlider.onRelease = SaveConfig;
        }
    }

    void SaveConfig()
    {
        FileBasedPrefs.SetFloat("audio.soundVolume", soundVolume);
        FileBasedPrefs.SetFloat("audio.bgmVolume", bgmVolume);
    }
}
