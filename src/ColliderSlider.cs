using System;
using UnityEngine;

/// <summary>
/// A slider made of a BoxCollider2D: while pointer button 0 holds it, fill follows the pointer
/// across the collider from 0 at its left edge to 1 at its right edge and onValue gets it; the
/// release calls onRelease.
/// </summary>
public class ColliderSlider : MonoBehaviour
{
    public BoxCollider2D sliderCollider;
    public SpriteRenderer fillRenderer;
    public Action<float> onValue;
    public Action onRelease;
    float _fill;
    bool held;

    public float fill
    {
        get { return _fill; }
        set
        {
            _fill = value;
            if (fillRenderer)
            {
                fillRenderer.size = new Vector2(sliderCollider.size.x * value, fillRenderer.size.y);
            }
        }
    }

    void Update()
    {
        Vector2 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && sliderCollider.enabled && sliderCollider.OverlapPoint(pointer))
        {
            held = true;
        }
        if (!held)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            Bounds bounds = sliderCollider.bounds;
            fill = Mathf.InverseLerp(bounds.min.x, bounds.max.x, pointer.x);
            if (onValue != null)
            {
                onValue(fill);
            }
        }
        else
        {
            held = false;
            if (onRelease != null)
            {
                onRelease();
            }
        }
    }
}
