using UnityEngine;

/// <summary>
/// Plays one of its clips, chosen at random, on its AudioSource.
/// </summary>
public class RandomSound : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] clips = new AudioClip[0];

    public void Play()
    {
        if (clips.Length > 0)
        {
            audioSource.clip = clips[Random.Range(0, clips.Length)];
        }
        audioSource.Play();
    }
}
