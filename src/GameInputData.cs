/*
 * Holds the current input flags along with touch-drag state.
 */
using UnityEngine;

public class GameInputData : MonoBehaviour
{
    public bool left;
    public bool right;
    public bool down;
    public bool downPressed;

    public Vector2 touchedOffset;
    public Vector2 touchedStartPosition;
    public bool touchedStart;
    public bool touched;
    public int touchedStartGridX;

    public bool comfirm;
    public bool pause;
    /// <summary>
    /// Resets only the direction flags; downPressed, comfirm and pause keep their values. During a
    /// touch, the start position moves forward by the offset so the next offset is measured from
    /// here, and the start grid column is reset to 3.
    /// </summary>
    public void Clear()
    {
        left = false;
        right = false;
        down = false;
        if (touched)
        {
            touchedStartPosition += touchedOffset;
            touchedStartGridX = 3;
        }
    }
}
