/*
 * Keeps one background-music player alive across scene loads. The first instance to wake becomes
 * the persistent player and starts its own clip. Each later instance compares its clip with the
 * last one requested; if it differs, the player cross-fades to it, and the later instance then
 * destroys itself. Fades are coroutines on the surviving player that step the volume each frame
 * until it reaches a target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    static BGMManager singleton;

    public AudioSource audioSource;
    public AudioClip audioClip;
    public float volume;

    public const float fadeTime = 2;

    /// <summary>
    /// Static, so it keeps the last requested clip even after the instance that set it is
    /// destroyed.
    /// </summary>
    static AudioClip currentAudioClip;

    void Awake()
    {
        if (singleton)
        {
            if(audioClip != currentAudioClip)
            {
                print(currentAudioClip.name + " -> " + audioClip.name);
                // Stopping the player's running coroutines first cancels any blend in progress, so
                // two fades never fight over the volume.
                singleton.StopAllCoroutines();
                singleton.StartCoroutine(singleton._BlendTo(audioClip,volume));
            }
            Destroy(gameObject);
            
        } else
        {
            singleton = this;
            audioSource.clip = audioClip;
            audioSource.volume = volume;
            audioSource.Play();
            DontDestroyOnLoad(gameObject);
           
        }

        currentAudioClip = audioClip;
    }

    /// <summary>
    /// The fade-out rate equals the current volume, so it reaches silence in about one second. The
    /// fade-in rate equals the new volume, which also takes about one second. For example, at
    /// volume 0.5 it falls at 0.5 per second to 0, swaps the clip, then rises at 0.5 per second
    /// back to 0.5.
    /// </summary>
    IEnumerator _BlendTo(AudioClip clip,float volume)
    {
        yield return _ToTargetVolume(-audioSource.volume, 0);
        audioSource.clip = clip;
        audioSource.Play();
        yield return _ToTargetVolume(volume, volume);
    }

    /// <summary>
    /// WaitUntil runs the lambda once per frame. Each run moves the volume field by speed times
    /// deltaTime, clamps it so it cannot pass the target, and finishes once the target is reached.
    /// A positive speed counts up; a zero or negative speed counts down.
    /// </summary>
    IEnumerator _ToTargetVolume(float speed, float target)
    {
        yield return new WaitUntil(() => {
            if (speed > 0)
            {
                volume = Mathf.Min(target, volume + speed * Time.deltaTime);
                audioSource.volume = volume;
                return volume >= target;
            } else
            {
                volume = Mathf.Max(target, volume + speed * Time.deltaTime);
                audioSource.volume = volume;
                return volume <= target;
            }
        });
    }
}
