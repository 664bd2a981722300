/*
 * Loads the current level's data and gives it to every world. For each world it builds the state
 * machine and applies the modifier set for the chosen mode, then ticks all worlds every frame.
 * Worlds report success, failure or game over back here, and only the first report of a run
 * reaches the UI.
 */
using UnityEngine;

public class GameManager2 : MonoBehaviour
{
    public GameUI ui;

    public GameMode gameMode;

    public GameWorld[] worlds;

    public GameWorldModifier[] modifiers_level;

    public GameWorldModifier[] modifiers_infinite;
    bool isGameOver;

    private void Start()
    {
        // Seeds Unity's random generator from the system tick count, so each run gets a different
        // sequence.
        Random.InitState(System.Environment.TickCount);
        StartLevel();
    }

    public void ApplyModifier(GameWorldModifier[] modifiers,GameWorld world)
    {
        for(int i = 0;i<modifiers.Length;++i)
        {
            modifiers[i].Modify(world);
        }
    }
    public void StartLevel()
    {
        GameLevelData levelData = GameSetting.singleton.getLevel(GameManager.level, GameManager.isSpecial);

        GameSetting.singleton.LoadLevelComb(levelData);


        foreach (GameWorld world in worlds)
        {
            world.gameManager = this;
            world.levelData = levelData;
            world.CreateStateMachine();
            // Infinite-mode modifiers are the default for any mode other than level.
            GameWorldModifier[] modifiers = modifiers_infinite;
            switch (gameMode)
            {
                case GameMode.level:
                    modifiers = modifiers_level;
                    break;
                case GameMode.infinite:
                    modifiers = modifiers_infinite;
                    break;
            }
            ApplyModifier(modifiers,world);
        }

    }

    private void Update()
    {
        for(int i = 0; i < worlds.Length;++i)
        {
            worlds[i].UpdateGame();
        }
        
    }


    public void OnGameSucceed()
    {
        Debug.Log("onGameSucceed");

        // The isGameOver latch is shared by all three end callbacks. After the first one fires,
        // any later call only logs and returns.
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;


        // Special levels never unlock anything, and the unlocked level can only increase. For
        // example, clearing level 4 with unlockLevel 3 sets it to 5 and logs "unlock level 6".
        if (!GameManager.isSpecial
            && GameManager.level+1 >= GameSetting.singleton.unlockLevel)
        {
            GameSetting.singleton.unlockLevel = GameManager.level+1;
            print("unlock level " + (GameSetting.singleton.unlockLevel + 1));
        }
       
        ui.OnGameSucceed();
    }

    public void OnGameFail()
    {
        Debug.Log("onGameFail");
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;

        ui.OnGameFail();
    }

    public void OnGameOver()
    {
        Debug.Log("OnGameOver");
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;
        ui.OnGameOver();
    }
}
