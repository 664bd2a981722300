using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A button made of a Collider2D: pressing and releasing pointer button 0 inside the enabled
/// collider invokes onClick.
/// </summary>
public class ColliderButton : MonoBehaviour
{
    public Collider2D buttonCollider;
    public UnityEvent onClick = new UnityEvent();
    static readonly List<ColliderButton> activeButtons = new List<ColliderButton>();
    bool pressed;

    /// <summary>
    /// Whether pointer button 0 went down over any active button this frame.
    /// </summary>
    public static bool IsAnyPress()
    {
        return Input.GetMouseButtonDown(0) && activeButtons.Exists(b => b.IsUnderPointer());
    }

    bool IsUnderPointer()
    {
        return buttonCollider && buttonCollider.enabled && buttonCollider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }

    void OnEnable()
    {
        activeButtons.Add(this);
    }

    void OnDisable()
    {
        activeButtons.Remove(this);
        pressed = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = IsUnderPointer();
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (pressed && IsUnderPointer())
            {
                onClick.Invoke();
            }
            pressed = false;
        }
    }
}
