/*
 * Plays random stretches of one clip, cut at the times in clipPoints, then repeats after a random
 * gap. Start checks the points against the clip and starts PlayLoop. Each RandomPlay picks a start
 * point, adds whole segments until a random length is reached, plays from that point and schedules
 * the stop on a segment boundary. It returns the real-time length so PlayLoop can wait for it.
 */
using UnityEngine;
using System.Collections;

public class AudioClipPlayer : MonoBehaviour
{
    public AudioSource audioSource;
    public float[] clipPoints = new float[0];

    public float timeMin = 1;
    public float timeMax = 4;

    public float time;

    public float intervalFirst;
    public float intervalMin;
    public float intervalMax = 6;


    /// <summary>
    /// Points must be non-decreasing and below the clip length, or Start throws before any
    /// playback.
    /// </summary>
    void Check()
    {
        for (int i = 0; i < clipPoints.Length; ++i)
        {
            if(i > 0 && clipPoints[i-1]>clipPoints[i])
            {
                throw new System.Exception("clipPoints[i-1]>clipPoints[i] " + clipPoints[i-1] + " "+clipPoints[i]);
            }
            if (clipPoints[i] >= audioSource.clip.length)
            {
                throw new System.Exception("clipPoints[i]>=audioSource.clip.length " + clipPoints[i] + " " + audioSource.clip.length);
            }
        }
    }

    void Start ()
    {
        Check();

        StartCoroutine(PlayLoop());
    }

    /// <summary>
    /// The clip start counts as an extra point, so two points give three segments.
    /// </summary>
    public int clipPointCount
    {
        get
        {
            return clipPoints.Length + 1;
        }
    }

    /// <summary>
    /// Wraps the index, so index clipPointCount maps back to time 0 at the clip start.
    /// </summary>
    public float GetPointTime(int index)
    {
        index %= clipPointCount;
        if (index == 0)
            return 0;
        return clipPoints[index - 1];
    }

    [ContextMenu("RandomPlay")]
    public float RandomPlay()
    {
        int index = Random.Range(0, clipPointCount);
        int clipIndex = index;
        float scheduleTime = Random.Range(timeMin, timeMax);
        float realtime = 0;
        // Adds whole segments until at least the random duration is covered. With points {1,3},
        // length 5 and pitch 1, index 2 gives 3 to 0, so the wait is -3 + 5 = 2.
        while (scheduleTime > 0)
        {
            var time1 = GetPointTime(clipIndex);
            ++clipIndex;
            var time2 = GetPointTime(clipIndex);
            float wait = time2 - time1;
            // A negative span means the last segment wraps to the clip end. With no points, the
            // one segment is the whole clip.
            if (wait < 0 || clipPointCount == 1) wait += audioSource.clip.length;
            realtime += wait/ audioSource.pitch;
            scheduleTime -= wait / audioSource.pitch;
        }
        audioSource.time = GetPointTime(index);
        audioSource.Play();
        // The stop uses the DSP clock, so the clip ends exactly after the summed segments.
        audioSource.SetScheduledEndTime(AudioSettings.dspTime + realtime);
        return realtime;
    }

    private void Reset()
    {
        audioSource = GetComponent<AudioSource>();
    }

    IEnumerator PlayLoop()
    {
        yield return new WaitForSeconds(intervalFirst);
        while (true)
        {
            float wait = RandomPlay();
            float wait2 = Random.Range(intervalMin, intervalMax);
            yield return new WaitForSeconds(wait + wait2);
        }
    }
}
