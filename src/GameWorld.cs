using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One board of the endless mode: a state machine over GamePanel's phases. A new word falls, the
/// player moves it until it lands, merges are found, the combine animation is waited for, merged
/// words are placed (those that meet a target are removed), removals are applied, and loose words
/// fall and are checked again. Each met target removes the lowest line (RemoveLine): its words turn,
/// then the line goes and what stood above falls. The modifiers give the falling words and the
/// targets, and hear of each met target and of the game's end.
/// </summary>
public class GameWorld : MonoBehaviour
{
    public enum State { NewWord, Move, Combine, Wait, Delete, RemoveLine, Fall, Over }

    public GameManager2 gameManager;
    public GameLevelData levelData;
    public bool isPause;
    public GamePanel gamePanel;
    public GameInputData inputData;

    public Func<string> getNextWord;
    public List<string> targets = new List<string>();
    public Action<string> onTargetMet;
    public Action onGameOver;

    public State state { get; private set; }
    string nextWord;
    int metCount;
    bool failed;

    public void CreateStateMachine()
    {
        state = State.NewWord;
        gamePanel.onGameFail = () => failed = true;
    }

    public void UpdateGame()
    {
        if (inputData.pause && state != State.Over)
        {
            if (isPause)
            {
                gameManager.ui.OnContinue();
            }
            else
            {
                gameManager.ui.OnPause();
            }
        }
        if (isPause)
        {
            return;
        }
        switch (state)
        {
            case State.NewWord:
                if (failed || !gamePanel.canFallNewWord)
                {
                    state = State.Over;
                    onGameOver();
                    break;
                }
                var word = GameSetting.singleton.getCharacter(nextWord ?? getNextWord());
                nextWord = getNextWord();
                gamePanel.nextWord.text = nextWord;
                inputData.Clear();
                gamePanel.FallNewWord(word);
                gamePanel.CreateCombAbleTip(word, targets);
                state = State.Move;
                break;
            case State.Move:
                gamePanel.UpdateInputMove(inputData);
                if (!gamePanel.controlWord)
                {
                    state = State.Combine;
                }
                break;
            case State.Combine:
                gamePanel.CheckCombin();
                state = State.Wait;
                break;
            case State.Wait:
                if (gamePanel.IsNeedWaiting)
                {
                    break;
                }
                var words = gamePanel.PopNewWordFromCombin() ?? new WordObject[0];
                foreach (var w in words)
                {
                    if (targets.Contains(w.word))
                    {
                        gamePanel.gameSoundManager.fitSound.Play();
                        gamePanel.AddToDelete(w);
                        metCount++;
                        onTargetMet(w.word);
                    }
                }
                state = State.Delete;
                break;
            case State.Delete:
                gamePanel.UpdateDelete();
                if (metCount > 0)
                {
                    gamePanel.RemoveLine(metCount);
                    metCount = 0;
                    state = State.RemoveLine;
                }
                else
                {
                    gamePanel.CheckFalls();
                    state = State.Fall;
                }
                break;
            case State.RemoveLine:
                if (gamePanel.IsInRemoveLineAnimation)
                {
                    break;
                }
                gamePanel.UpdateRemoveLine();
                if (!gamePanel.IsInRemovingLine)
                {
                    gamePanel.CheckFalls();
                    state = State.Fall;
                }
                break;
            case State.Fall:
                gamePanel.UpdateAutoMove();
                if (!gamePanel.HasAutoMove)
                {
                    state = gamePanel.checkList.Count > 0 ? State.Combine : State.NewWord;
                }
                break;
        }
    }
}
