/*
 * Ramps the mixer's "volume" parameter linearly toward inVolume or outVolume. Each fade or direct
 * set stops the running fade first, so only one ramp moves the value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class AudioFader : MonoBehaviour
{
    public AudioMixer audioMixer;
    public float volume = -25;
    public float outVolume = -25;
    public float inVolume;
    public float fadeTime = 0.5f;
    public bool fadeInOnAwake = true;

    void Start()
    {
        if (fadeInOnAwake)
        {
            // The rate covers the gap from the current volume in fadeTime: from -25 to 0 over 0.5
            // s, that is 50 dB per second.
            ToTargetVolume((inVolume - volume) / fadeTime, inVolume);
        }
    }

    public void FadeOut()
    {
        // The rate is taken from inVolume, not the current volume, so a fade-out from a half-faded
        // level ends sooner than fadeTime.
        ToTargetVolume((outVolume - inVolume) / fadeTime, outVolume);
    }

    public void FadeIn()
    {
        ToTargetVolume((inVolume - volume) / fadeTime, inVolume);
    }

    public void DirectIn()
    {
        StopAllCoroutines();
        volume = inVolume;
        audioMixer.SetFloat("volume", volume);
    }

    public void DirectOut()
    {
        StopAllCoroutines();
        volume = outVolume;
        audioMixer.SetFloat("volume", volume);
    }

    void ToTargetVolume(float speed, float target)
    {
        StopAllCoroutines();
        StartCoroutine(_ToTargetVolume(speed, target));
    }

    IEnumerator _ToTargetVolume(float speed, float target)
    {
        // The predicate runs once per frame, moving the volume by one step. It clamps at the
        // target and ends the wait once the target is reached.
        yield return new WaitUntil(() =>
        {
            if (speed > 0)
            {
                volume = Mathf.Min(target, volume + speed * Time.deltaTime);
                audioMixer.SetFloat("volume", volume);
                return volume >= target;
            }
            else
            {
                volume = Mathf.Max(target, volume + speed * Time.deltaTime);
                audioMixer.SetFloat("volume", volume);
                return volume <= target;
            }
        });
    }
}
