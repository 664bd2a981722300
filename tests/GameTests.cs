/*
 * Covers play in the Game scene and holds the helpers GameLevelRulesTests imports. Play resets the
 * GameManager statics and opens a host, with a fresh save unless asked otherwise. Its short wait
 * lets the level and its first piece be built before a test acts. Set places preset words straight
 * into the level, and Drop is the input script that lands a piece. Round looks GameLevel up on
 * every use, so after a scene reload it finds the new level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level in the Game scene as the host builds it.</summary>
public class GameTests
{
    /// <summary>
    /// Holding S for 0.8 s is long enough for a piece from the top to land on an open board here.
    /// </summary>
    public static readonly string[] Drop = { "hold S", "wait 0.8", "release S" };

    /// <summary>Opens the Game scene at that level and runs its first frame.</summary>
    public static TestHost Play(int level, string scene = "Game", bool freshSave = true)
    {
        GameManager.level = level;
        GameManager.isSpecial = false;
        GameManager.failCount = 0;
        var t = new TestHost(scene, freshSave);
        // The 0.04 s wait runs the first frames, so GameLevel and its first falling piece exist
        // once Play returns.
        t.Run("wait 0.04");
        return t;
    }

    public static GameLevel Round { get { return TestHost.Find<GameLevel>(); } }

    /// <summary>Preset characters, as a level's grids place them before the round starts (which clears curComplete).</summary>
    public static void Set(string word, params int[] xy)
    {
        // xy is read in pairs (x, y), so it must hold an even number of values.
        for (int i = 0; i < xy.Length; i += 2) Round.SetWord(xy[i], xy[i + 1], word, false);
        Round.curComplete = false;
    }

    [Fact]
    public void LevelStartsAsItsDataSays()
    {
        using var t = Play(4);
        var shown = t.Run("show");
        // Level index 4 is shown as "LEVEL 5" in English, with its preset 土 and 人 and a locked
        // cell.
        Assert.Contains("LevelText (0, 860) text \"席地而坐\"", shown);
        Assert.Contains("LevelText_EN (0, 800) text \"LEVEL 5\"", shown);
        Assert.Contains("Text (-50, -450) text \"土\"", shown);
        Assert.Contains("Text (-50, -350) text \"人\"", shown);
        Assert.Contains("BlockGrid(Clone) (50, -450)", shown);
        Assert.Contains("NextWordPinyin", shown);
        Assert.Equal(3, Round._curWordEl.x);
        Assert.True(Round._curWordEl.transform.localPosition.y > 800);
        using var narrow = Play(3);
        // A second host opens level index 3, whose board shows 2 × 9 + 4 × 2 BlockGrid clones.
        Assert.Equal(2 * 9 + 4 * 2, narrow.Run("show").Split('\n').Count(l => l.Contains("BlockGrid(Clone)")));
        using var hint = Play(0);
        // After a drop on level 0, a position tip is shown.
        Assert.Contains("PositionTip(Clone) (-50, -450)", hint.Run(Drop.Concat(new[] { "show" }).ToArray()));
    }

    [Fact]
    public void KeysAndPointerMoveThePiece()
    {
        using var t = Play(0);
        var piece = Round._curWordEl;
        // From column 3, one A and four D would reach 6, but the piece stops at 5, the edge.
        t.Run("key A", "key D", "key D", "key D", "key D");
        Assert.Equal(5, piece.x);
        t.Run("hold S");
        // Holding S sets the falling speed to ten times the base speed.
        Assert.Equal(10 * Round.speed, Round.curSpeed);
        // Dragging the pointer 250 to the left moves the piece back from column 5 to column 3.
        t.Run("release S", "pointer 0 0", "press", "pointer -250 0");
        Assert.Equal(3, piece.x);
        // Dragging down while pressed speeds the fall just as S does.
        t.Run("pointer -250 -300");
        Assert.Equal(10 * Round.speed, Round.curSpeed);
    }

    [Fact]
    public void MergesShowTheirResultAndChain()
    {
        using var t = Play(1);
        TestHost.Find<GameTarget>().SetTarget("品", 1);
        Set("木", 2, 0, 2, 1);
        // 木 beside 木 gives 林, and 林 under 木 gives 森 on the upper cell, which then falls.
        var shown = t.Run(Drop.Concat(new[] { "show", "wait 1.8", "show", "wait 1" }).ToArray());
        Assert.Contains("CombineMaster(Clone) (-50, -450)", shown);
        Assert.Contains("PinyinBubble(Clone) (-50, -400) text \"lín\"", shown);
        Assert.Contains("PinyinBubble(Clone) (-50, -300) text \"sēn\"", shown);
        var sen = Round.wordRoot.GetComponentsInChildren<WordObject>().Single(w => w.word == "森");
        Assert.Equal(0, sen.y);
        Assert.Equal(0f, sen.transform.localPosition.y);
        // Level 4 names the effect fire for 炎.
        Random.InitState(3);
        using var fire = Play(3);
        Set("火", 3, 2);
        Assert.Contains("FireEffect(Clone)", fire.Run(Drop.Concat(new[] { "wait 1", "show" }).ToArray()));
    }

    [Fact]
    public void MeetingTheTargetWinsAndOpensTheNextLevel()
    {
        // The scene statics are set as if Game was reached from Level, which is where Return is
        // expected to lead later.
        GameSceneManager.currentScene = GameScene.Game;
        GameSceneManager.lastDifferentScene = GameScene.Level;
        using var t = Play(0);
        // Two drops, the second one column to the left, win level 0. The Next button appears and
        // level 1 is unlocked.
        var shown = t.Run(Drop.Concat(new[] { "key A" }).Concat(Drop).Concat(new[] { "wait 1.5", "show" }).ToArray());
        Assert.Contains("Next (0, 50)", shown);
        Assert.Equal(1, GameSetting.singleton.unlockLevel);
        t.Run("click Next", "wait 0.6");
        Assert.Contains("text \"三木成森\"", t.Run("show"));
        // Replay keeps level 1, and Return then loads the Level scene.
        t.Run("key Escape", "click Replay", "wait 0.6");
        Assert.Equal(1, GameManager.level);
        t.Run("key Escape", "click Return", "wait 0.6");
        Assert.Equal("Level", Application.loadedLevelName);
    }

    [Fact]
    public void PieceRestingAboveTheTopRowFails()
    {
        using var t = Play(0);
        // Column 3, where pieces enter, is filled on rows 0 to 8, so the new piece has nowhere to
        // go. The level fails without a Next button.
        Set("日", 3, 0, 3, 1, 3, 2, 3, 3, 3, 4, 3, 5, 3, 6, 3, 7, 3, 8);
        var shown = t.Run("wait 0.1", "show");
        Assert.Contains("onGameFail", shown);
        Assert.Contains("Replay (0, -150)", shown);
        Assert.Contains("Return (0, -350)", shown);
        Assert.DoesNotContain("Next (", shown);
    }

    [Fact]
    public void EscapeOrPauseButtonPauses()
    {
        using var t = Play(0);
        var piece = Round._curWordEl;
        t.Run("key Escape");
        // The height is read after the pause, so it must be the same after 1 s. It drops once
        // Continue resumes play.
        float y = piece.transform.localPosition.y;
        Assert.True(TestHost.Find<GameUI>().keyConfig.activeSelf);
        Assert.Contains("Continue (0, 200)", t.Run("wait 1", "show"));
        Assert.Equal(y, piece.transform.localPosition.y);
        t.Run("click Continue", "wait 0.5");
        Assert.True(piece.transform.localPosition.y < y);
        // The Pause button pauses too, and Escape unpauses from there.
        t.Run("click Pause");
        Assert.True(Round.isPause);
        t.Run("key Escape");
        Assert.False(Round.isPause);
    }

    [Fact]
    public void WinAndTwoMergesAtOnceRecordAchievements()
    {
        using var t = Play(0);
        // The drop at column 3 lands between the 木 at 2 and 4 and merges with both at once. This
        // records the double-merge achievement along with the win.
        Set("木", 2, 0, 4, 0);
        var log = t.Run(Drop.Concat(new[] { "wait 1.5" }).ToArray());
        Assert.Contains("UnlockAchievement 这把我觉得你能赢", log);
        Assert.Contains("UnlockAchievement 这游戏很休闲", log);
    }

    [Fact]
    public void KeyBindingIsShownUsedSavedAndReset()
    {
        using (var t = Play(0))
        {
            // The left key is rebound to LeftArrow. After closing the menu, LeftArrow moves the
            // piece from 3 to 2.
            t.Run("key Escape", "click LeftKey", "key LeftArrow");
            var input = TestHost.Find<GameInput>();
            Assert.Equal("左", input.leftKeyText.text);
            Assert.True(input.resetButton.activeSelf);
            t.Run("key Escape", "key LeftArrow");
            Assert.Equal(2, Round._curWordEl.x);
        }
        // freshSave false keeps the first host's save, so the binding is still there. ResetKeys
        // restores A and hides the reset button.
        using (var t = Play(0, freshSave: false))
        {
            var input = TestHost.Find<GameInput>();
            Assert.Equal("左", input.leftKeyText.text);
            t.Run("key Escape", "click ResetKeys");
            Assert.Equal("A", input.leftKeyText.text);
            Assert.False(input.resetButton.activeSelf);
        }
    }

    [Fact]
    public void AdsOfferTheNextLevelAndASkip()
    {
        using var t = new TestHost();
        // The default host is given 0.9 s to get ads ready.
        t.Run("wait 0.9");
        Assert.True(ADManager.NeedShowAD);
        // The counter is set one below LevelWithoutADCount, so winning this level offers NextAD.
        // Taking it moves on to level 1 and sets the counter back to 0.
        PlayerPrefs.SetInt("LevelCountWithoutAD", GameUI.LevelWithoutADCount - 1);
        GameManager.level = 0;
        GameManager.failCount = 0;
        t.Run("scene Game");
        t.Run(Drop.Concat(new[] { "key A" }).Concat(Drop).Concat(new[] { "wait 1.5", "click NextAD", "wait 0.6" }).ToArray());
        Assert.Equal(1, GameManager.level);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelCountWithoutAD"));
        // From the second fail in a row, the fail screen offers a skip.
        GameManager.failCount = 1;
        Set("日", 3, 0, 3, 1, 3, 2, 3, 3, 3, 4, 3, 5, 3, 6, 3, 7, 3, 8);
        t.Run("wait 0.1", "click SkipAD");
        Assert.True(TestHost.Find<GameUI>().nextLevelButton.gameObject.activeInHierarchy);
    }
}
