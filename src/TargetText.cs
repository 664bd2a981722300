using System;
using UnityEngine;

/// <summary>
/// Shows one target character. The "FitWordTarget" animation calls OnFitWordTargetEnd at its end,
/// which runs getNextTarget once.
/// </summary>
public class TargetText : MonoBehaviour
{
    public TextMesh text;
    public Animator textAnimation;
    public Action getNextTarget;

    public void playShow(string word)
    {
        text.text = word;
    }

    public void OnFitWordTargetEnd()
    {
        var next = getNextTarget;
        getNextTarget = null;
        if (next != null)
        {
            next();
        }
    }
}
