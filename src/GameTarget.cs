using UnityEngine;

public class GameTarget : MonoBehaviour
{
    public float waitTime;

    public bool include(string word)
    {
        return false;
    }

    public bool checkTarget(WordObject word)
    {
        return false;
    }

    public bool updateTarget(float deltaTime)
    {
        return false;
    }
}
