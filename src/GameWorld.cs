using UnityEngine;

public class GameWorld : MonoBehaviour
{
    public GameManager2 gameManager;
    public GameLevelData levelData;
    public bool isPause;

    public void CreateStateMachine()
    {
    }

    public void UpdateGame()
    {
    }
}
