/*
 * Starts the named animation on layer 0 from a normalized start time.
 */
using UnityEngine;

public class AnimationOffset : MonoBehaviour
{
    public Animator animator;
    public string animationName;
    public float offset;

	void Start ()
    {
        animator.Play(animationName, 0, offset);
    }
}
