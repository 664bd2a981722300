/*
 * Shows one word's character and slides it from that word's position to the target's position over
 * moveTimeLength seconds.
 */
using UnityEngine;

public class CombineAnimationElement : MonoBehaviour
{
    public TextMesh text;
    public Vector2 targetPosition;
    public Vector2 startPosition;
    public float moveTimeLength = 0.5f;
    public float moveStartTime;
    public UnityEngine.Rendering.SortingGroup sortingGroup;
    public void PlayAnimation(WordObject word,WordObject target)
    {
        text.text = word.character._char;
        startPosition = word.transform.position;
        targetPosition = target.transform.position;
        transform.position = startPosition;
        moveStartTime = Time.time;
    }

    /// <summary>
    /// Restarts the timing from the current time and re-enables Update.
    /// </summary>
    public void StartMove()
    {
        moveStartTime = Time.time;
        enabled = true;
    }

    private void Update()
    {
        // InverseLerp clamps progress to the range 0 to 1, so the element stays at its start
        // before the timer begins and rests on the target afterwards. With 0.5 s, it is halfway
        // there 0.25 s after the start.
        transform.position = Vector2.Lerp( startPosition, targetPosition ,Mathf.InverseLerp(moveStartTime, moveStartTime + moveTimeLength, Time.time));
    }
}
