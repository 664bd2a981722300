using UnityEngine;

/// <summary>
/// The level's targets, met one at a time in order and cycling; `score` of them win the level.
/// After a target is met, none is current until waitTime has run out.
/// </summary>
public class GameTarget : MonoBehaviour
{
    public GameLevel gameLevel;
    public TargetText targetText;
    public float targetWaitTime = 1f;
    public float waitTime;
    private string targets = "";
    private int score;
    private int index;

    private string current
    {
        get
        {
            return targets[index % targets.Length].ToString();
        }
    }

    public void SetTarget(string targets, int score)
    {
        this.targets = targets;
        this.score = score;
        index = 0;
        targetText.playShow(current);
    }

    public bool include(string word)
    {
        return waitTime <= 0 && word == current;
    }

    /// <summary>
    /// A word that is the current target raises the score and starts the wait for the next one;
    /// when enough are met the level is won.
    /// </summary>
    public bool checkTarget(WordObject word)
    {
        if (!include(word.word))
        {
            return false;
        }
        index++;
        waitTime = targetWaitTime;
        targetText.getNextTarget = () => targetText.playShow(current);
        targetText.textAnimation.Play("FitWordTarget");
        gameLevel.score++;
        if (gameLevel.score >= score)
        {
            gameLevel.onGameSucceed();
        }
        return true;
    }

    /// <summary>
    /// Counts the wait down; true once, when it is over.
    /// </summary>
    public bool updateTarget(float deltaTime)
    {
        waitTime -= deltaTime;
        if (waitTime <= 0)
        {
            waitTime = 0;
            return true;
        }
        return false;
    }
}
