/*
 * Checks the board rules of GameLevel through the helpers of GameTests, imported with using
 * static: Play opens a level, Set places preset characters by column and row, Drop holds S until
 * the piece lands, and Round finds the GameLevel. Cells are (x, y) with row 0 at the bottom. Each
 * test places words, runs input and then reads positions, scores and WordObjects. The last two
 * tests check Achievements by capturing Console output, and the key names GameInput shows.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>The rules of GameLevel that play rests on, and the names GameInput gives keys.</summary>
public class GameLevelRulesTests
{
    static WordObject[] Words(string word)
    {
        // Every WordObject under wordRoot showing that character is returned, the falling piece
        // included.
        return Round.wordRoot.GetComponentsInChildren<WordObject>().Where(w => w.word == word).ToArray();
    }

    [Fact]
    public void PieceLandsOnTheHighestTakenCell()
    {
        using var t = Play(0);
        // Rows 0 and 1 of column 3 are taken, so the piece that enters at column 3 lands on row 2.
        // Its local y is 200 there, while row 0 sits at 0 in the other tests.
        Set("日", 3, 0);
        Set("月", 3, 1);
        var piece = Round._curWordEl;
        t.Run(Drop);
        Assert.Equal(2, piece.y);
        Assert.Equal(200f, piece.transform.localPosition.y);
    }

    [Fact]
    public void MoveStopsAtATakenCellAndAtTheEdge()
    {
        using var t = Play(0);
        // Column 2 is filled on rows 0 to 8, so "key A" cannot leave column 3. Three "key D"
        // presses stop at 5, the last column.
        Set("日", 2, 0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 2, 7, 2, 8);
        var piece = Round._curWordEl;
        t.Run("key A");
        Assert.Equal(3, piece.x);
        t.Run("key D", "key D", "key D");
        Assert.Equal(5, piece.x);
    }

    [Fact]
    public void PiecesAboveARemovedTargetFall()
    {
        using var t = Play(0);
        TestHost.Find<GameTarget>().SetTarget("林", 2);
        // The piece lands at (3, 0) beside the 木 at (2, 0) and makes 林, which meets the target.
        // The 日 above it then falls from row 1 to row 0.
        Set("木", 2, 0);
        Set("日", 2, 1);
        t.Run(Drop.Concat(new[] { "wait 2" }).ToArray());
        Assert.Equal(1, Round.score);
        var sun = Words("日").Single();
        Assert.Equal(0, sun.y);
        Assert.Equal(0f, sun.transform.localPosition.y);
    }

    [Fact]
    public void LargerMergeWinsOverlappingSmallerOnes()
    {
        using var t = Play(0);
        var setting = GameSetting.singleton;
        // A three-in-a-row pattern for 森 is added, so the 木 at columns 2, 3 and 4 match both 林 and
        // 森. Only 森 may be made, at the leftmost column.
        setting.getCharacter("木").combTo.Add(new CombTo { _char = setting.getCharacter("森"), comb = "木木木" });
        TestHost.Find<GameTarget>().SetTarget("品", 1);
        Set("木", 2, 0, 4, 0);
        t.Run(Drop.Concat(new[] { "wait 1" }).ToArray());
        Assert.Empty(Words("林"));
        Assert.Equal(2, Words("森").Single().x);
    }

    [Fact]
    public void APieceMergedWithOneThatLandedBeforeItMergesNoMore()
    {
        using var t = Play(0);
        TestHost.Find<GameTarget>().SetTarget("林品", 3);
        // The drop makes 林 at column 0, which is cleared; the 木 at columns 2 and 3 then fall and
        // land together, and the first merges with the second, which may not merge again with column 4.
        Set("木", 0, 0, 2, 1, 3, 1, 4, 0);
        // Two "key A" presses move the piece from column 3 to column 1, beside the 木 at column 0.
        t.Run(new[] { "key A", "key A" }.Concat(Drop).Concat(new[] { "wait 3" }).ToArray());
        Assert.Equal(3, Words("林").Single().x);
        // The falling piece is left out so that only the 木 on the board is counted.
        Assert.Equal(4, Words("木").Single(w => w != Round._curWordEl).x);
    }

    [Fact]
    public void AnyWidthWithALowerHeightLocksOnlyTheBottomRows()
    {
        using var t = Play(0);
        Round.initBoard(0, 7);
        // Twelve BlockGrid clones are expected in the shown tree.
        Assert.Equal(6 * 2, t.Run("show").Split('\n').Count(l => l.Contains("BlockGrid(Clone)")));
    }

    [Fact]
    public void NextTargetCountsOnlyAfterItsWait()
    {
        using var t = Play(0);
        TestHost.Find<GameTarget>().SetTarget("林", 2);
        // Two 林 at once: the second waits on the board until the target comes round again.
        Set("木", 2, 0, 4, 0);
        // After 0.8 s the first 林 has counted and the second is still on the board. It counts in
        // the next 1.2 s, which brings the score to 2 and the success screen up.
        t.Run(Drop.Concat(new[] { "wait 0.8" }).ToArray());
        Assert.Equal(1, Round.score);
        Assert.Single(Words("林"));
        t.Run("wait 1.2");
        Assert.Equal(2, Round.score);
        Assert.Empty(Words("林"));
        Assert.True(TestHost.Find<GameUI>().succeedRoot.activeSelf);
    }

    [Fact]
    public void AchievementsOfFailsWordsAndRepeatedFalls()
    {
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is redirected to a StringWriter for these calls and restored before the
        // assert, so only the Achievements output is compared.
        Console.SetOut(log);
        Achievements.LevelStart(4);
        Achievements.FallWord("土");
        Achievements.FallWord("土");
        Achievements.FallWord("土");
        Achievements.UnlockWord("仌");
        Achievements.LevelFail();
        Achievements.LevelFail();
        Console.SetOut(console);
        // Three falls of 土 unlock its achievement once, unlocking 仌 gives its own entry, and two
        // fails in a row give 菜.
        Assert.Equal("UnlockAchievement 土|UnlockAchievement 仌|UnlockAchievement 菜",
            string.Join("|", log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)));
    }

    [Fact]
    public void KeyNames()
    {
        using var t = Play(0);
        var input = TestHost.Find<GameInput>();
        KeyCode[] keys = { KeyCode.LeftArrow, KeyCode.Space, KeyCode.Return, KeyCode.Alpha7, KeyCode.Mouse0,
            KeyCode.Joystick1Button5, KeyCode.LeftShift, KeyCode.RightControl, KeyCode.A };
        // Select is lazy, so each key is configured and its label read only when ToArray runs in
        // the assert, one key after another.
        var names = keys.Select(k => { input.ConfigLeftKey((int)k); return input.leftKeyText.text; });
        Assert.Equal(new[] { "左", "空格", "回车", "7", "鼠标键0", "手柄1按键5", "左Shift", "右Control", "A" }, names.ToArray());
    }
}
