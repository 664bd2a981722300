/*
 * Shows the target word's character at the target's position and stores the result text for later
 * display.
 */
using UnityEngine;

public class CombineAnimationMaster : MonoBehaviour
{
    public Animator animator;
    public TextMesh text;
    public string targetText;
    public UnityEngine.Rendering.SortingGroup sortingGroup;
    public float animatorWaitTime = 0.7f;
    /// <summary>
    /// Replaces the shown character with the result stored by PlayAnimation, so it only has an
    /// effect after PlayAnimation has run.
    /// </summary>
    public void SetTargetText()
    {
        text.text = targetText;
    }
    public void PlayAnimation(WordObject target, string result)
    {
        text.text = target.character._char;
        targetText = result;
        transform.position = target.transform.position;
    }

    
}
