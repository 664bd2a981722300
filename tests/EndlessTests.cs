/*
 * Drives the endless mode end to end through TestHost scripts of "key", "hold", "wait", "pointer"
 * and "click" commands, then reads results back through TestHost.Find and the host's text output.
 * Endless sets the static GameManager and scene fields and saves a subject in FileBasedPrefs
 * before clicking 开始. Most tests need GameWorld, and it only exists after that click and its wait,
 * so they start with Endless. Drop and Subject are the input and reading helpers. StateLog is
 * added to the world so a test can check the order of phases a landing goes through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    /// <summary>Opens InfiniteLevel with this subject saved, then starts Game_V2 from it.</summary>
    static TestHost Endless(string subject)
    {
        // The level played before had its own comb; the endless mode still merges by comb.json.
        GameManager.level = 0;
        GameManager.isSpecial = true;
        GameSceneManager.currentScene = GameScene.InfiniteLevel;
        // The subject is written after the host is built and before the first wait, the same order
        // the refresh test below uses for its saved subject.
        var t = new TestHost("InfiniteLevel");
        FileBasedPrefs.SetString(InfiniteLevelUI.fallWordsKey, subject);
        // The 0.1 s wait lets the InfiniteLevel UI come up before 开始 is clicked, and the 1 s wait
        // after it lets the game world appear.
        t.Run("wait 0.1", "click 开始", "wait 1");
        return t;
    }

    /// <summary>Moves the falling word to the column (it enters at 3) and drops it fast.</summary>
    static void Drop(TestHost t, int column)
    {
        // The count is the distance from column 3. For example, column 0 gives three "key A"
        // presses, column 5 gives two "key D", and column 3 gives none.
        var keys = Enumerable.Repeat(column < 3 ? "key A" : "key D", Math.Abs(column - 3));
        // Holding S for 2 seconds is long enough for the word to land before S is released.
        t.Run(keys.Concat(new[] { "hold S", "wait 2", "release S" }).ToArray());
    }

    static string Subject()
    {
        // The labels' texts are joined in order, so four labels showing 木 read "木木木木", the same
        // form in which the subject is saved.
        return string.Concat(TestHost.Find<InfiniteLevelUI>().fallWordUI.Select(x => x.text.text));
    }

    /// <summary>Notes each state the world passes through, once a frame.</summary>
    class StateLog : MonoBehaviour
    {
        public List<GameWorld.State> states = new List<GameWorld.State>();
        void Update()
        {
            var state = GetComponent<GameWorld>().state;
            // A state is added only when it differs from the last one added. A phase that lasts
            // many frames therefore appears once, while a phase that is left and entered again
            // appears again.
            if (states.Count == 0 || states[states.Count - 1] != state) states.Add(state);
        }
    }

    [Fact]
    public void SubjectIsDealtWhenTheSavedOneDoesNotFitAndRefreshDealsAnother()
    {
        using var t = new TestHost("InfiniteLevel");
        // "水水水水" is a subject that does not fit, since 水 alone cannot make a result (see the last
        // test), so the first frame must replace it.
        FileBasedPrefs.SetString(InfiniteLevelUI.fallWordsKey, "水水水水");
        t.Run("wait 0.1");
        // The dealt subject is written back to the same key, which is why it can be read from
        // FileBasedPrefs and compared with the labels.
        var subject = FileBasedPrefs.GetString(InfiniteLevelUI.fallWordsKey);
        Assert.NotEqual("水水水水", subject);
        Assert.Equal(subject, Subject());
        // Entered directly rather than through Splash, the scene shows neither the best-score
        // title nor the ad text.
        Assert.False(TestHost.Find<InfiniteLevelUI>().bestScoreTitle.activeSelf);
        Assert.False(TestHost.Find<InfiniteLevelUI>().adText.activeSelf);
        t.Run("click 换一题", "wait 0.2");
        // 0.2 s after the refresh click the labels still show the old subject. After a further 1.5
        // s they show whatever is now saved.
        Assert.Equal(subject, Subject());
        t.Run("wait 1.5");
        Assert.Equal(FileBasedPrefs.GetString(InfiniteLevelUI.fallWordsKey), Subject());
    }

    [Fact]
    public void PlayMovesByPointerAndKeysMergesAndMeetsTheTarget()
    {
        using var t = Endless("木木木木");
        var world = TestHost.Find<GameWorld>();
        var modifier = TestHost.Find<GameWorldModifierInfinite>();
        // The target label mirrors targets[0]. Overwriting targets[0] with 林 then makes two 木 side
        // by side meet it.
        Assert.Equal(world.targets[0], modifier.targetText.text.text);
        Assert.Equal("木", world.gamePanel.nextWord.text);
        world.targets[0] = "林";
        // The word is pressed at the origin and dragged 140 left to shift its column, then dragged
        // down to make it fall fast. It lands at x 2.
        t.Run("pointer 0 0", "press", "pointer -140 0", "pointer -140 -300", "wait 1", "unpress", "wait 0.5");
        Assert.Equal("(x:2 y:0 word:木)", world.gamePanel.words.Single().ToString());
        Assert.Contains("PositionTip(Clone) (66, -660)", t.Run("show"));
        // The next 木 enters at column 3 and is moved twice to column 1, beside the one at column
        // 2. Their merge creates 林, which meets the target, scores 1 and clears the board. The
        // target label then shows the new targets[0].
        var output = t.Run("key A", "key A", "hold S", "wait 1", "release S", "wait 2");
        Assert.Contains("CreateWordObject 264 0 林", output);
        Assert.Equal(1, modifier.score);
        Assert.Empty(world.gamePanel.words);
        Assert.Equal(world.targets[0], modifier.targetText.text.text);
    }

    [Fact]
    public void MeetingATargetRemovesTheLowestLineWithItsTurnAndWhatStoodAboveFalls()
    {
        using var t = Endless("木木木木");
        var world = TestHost.Find<GameWorld>();
        var log = world.gameObject.AddComponent<StateLog>();
        // With the target 林, the drops at columns 0, 0 and 2 stack two 木 in column 0 and leave one
        // at column 2. Held at column 3, the fourth 木 lands beside that one and makes 林 on the
        // bottom line.
        world.targets[0] = "林";
        Drop(t, 0);
        Drop(t, 0);
        Drop(t, 2);
        t.Run("hold S");
        // Frames are stepped one at a time, at most 90, until the removal phase starts, so the
        // bottom word can be seen mid-animation.
        for (int i = 0; i < 90 && world.state != GameWorld.State.RemoveLine; i++) t.host.Frames(1);
        var bottom = world.gamePanel.words.Single(w => w.y == 0);
        Assert.Equal("WordTurn", bottom.animator.currentState);
        t.Run("release S", "wait 2");
        // Unity's overloaded == makes the destroyed word compare equal to null once the line is
        // removed.
        Assert.True(bottom == null);
        // Only the upper 木 from column 0 is left, and it has fallen to row 0 both in the grid and
        // in its position.
        var word = world.gamePanel.words.Single();
        Assert.Equal("(x:0 y:0 word:木)", word.ToString());
        Assert.Equal(0, word.postion.y);
        // The order of phases: a plain landing, then a landing that meets the target.
        var S = new[] { GameWorld.State.Move, GameWorld.State.Combine, GameWorld.State.Wait, GameWorld.State.Delete };
        // The expected tail has 4 + 2 + 4 + 2 + 3 + 3 = 18 states. The third landing starts at
        // Combine because S is still held.
        var expected = S.Concat(new[] { GameWorld.State.Fall, GameWorld.State.NewWord })
            .Concat(S).Concat(new[] { GameWorld.State.RemoveLine, GameWorld.State.Fall })
            .Concat(S.Skip(1)).Concat(new[] { GameWorld.State.Fall, GameWorld.State.NewWord, GameWorld.State.Move });
        // Only the log's last 18 entries are compared, since the earlier drops logged their own
        // phases before them.
        Assert.Equal(expected, log.states.Skip(log.states.Count - expected.Count()));
    }

    [Fact]
    public void GameOverShowsTheScoreAndOnlyABetterScoreIsSaved()
    {
        using var t = Endless("木木木木");
        // The score is set through the host, and 36 s with no input is long enough for the game to
        // end on its own.
        t.Run("set GameWorldModifierInfinite score 3", "wait 36");
        var ui = TestHost.Find<GameUI>();
        Assert.True(ui.succeedRoot.activeSelf);
        // The Chinese label writes the score as a numeral with 题, while the English label writes
        // "3 Pages".
        Assert.Equal("三题 3 Pages", ui.finalScoreTextMesh.text + " " + ui.finalScoreTextMesh_EN.text);
        // A second game scores 0. Back on the InfiniteLevel screen, the best score and its subject
        // still come from the first game.
        t.Run("click 返回", "wait 1", "click 开始", "wait 37");
        Assert.Equal("0 Pages", TestHost.Find<GameUI>().finalScoreTextMesh_EN.text);
        t.Run("click 返回", "wait 1");
        Assert.Contains("BestScore (100, -200) text \"三题\"", t.Run("show"));
        Assert.Equal("木木木木 3 Pages", TestHost.Find<InfiniteLevelUI>().bestFallWordText.text + " " + TestHost.Find<InfiniteLevelUI>().bestScoreText_EN.text);
    }

    [Fact]
    public void EscapeAndThePauseButtonPauseAndContinue()
    {
        using var t = Endless("木木木木");
        var world = TestHost.Find<GameWorld>();
        var word = world.gamePanel.controlWord;
        t.Run("key Escape");
        // The height is taken after the pause, so the 1 s wait must leave it unchanged.
        var y = word.postion.y;
        t.Run("wait 1");
        Assert.True(world.isPause && TestHost.Find<GameUI>().pauseRoot.activeSelf);
        Assert.Equal(y, word.postion.y);
        // Escape resumes play, the word falls for 0.2 s, and then the Pause button pauses again.
        // The height is now lower than before.
        t.Run("key Escape", "wait 0.2", "click Pause");
        Assert.True(world.isPause && y > word.postion.y);
        t.Run("click 继续");
        Assert.False(world.isPause || TestHost.Find<GameUI>().pauseRoot.activeSelf);
    }

    [Fact]
    public void WithAdsOnRefreshShowsAnAdThenDealsANewSubject()
    {
        using var t = new TestHost("Splash");
        // This is the only test here that starts from Splash. Its 3 s wait runs before the scene
        // change, and the ad text is then shown.
        t.Run("wait 3", "scene InfiniteLevel", "wait 0.2");
        Assert.True(TestHost.Find<InfiniteLevelUI>().adText.activeSelf);
        // The refresh button shows an ad first, and the new subject is dealt after its callback
        // reports true.
        var output = t.Run("click 换一题", "wait 2");
        Assert.Contains("ADManager.ShowAD:refreshSubject", output);
        Assert.Contains("AD Callback True", output);
        Assert.Equal(FileBasedPrefs.GetString(InfiniteLevelUI.fallWordsKey), Subject());
    }

    [Fact]
    public void SubjectsFitWhenTheyCanMakeAResult()
    {
        // 水 alone cannot fit, while 水木 can (沐 is made from 水木 in comb.json), and 月 alone fits.
        Assert.False(GameWorldModifierInfinite.IsFitFallWords("水"));
        Assert.True(GameWorldModifierInfinite.IsFitFallWords("水木"));
        Assert.True(GameWorldModifierInfinite.IsFitFallWords("月"));
        // GetRandomChars is random, so it is sampled 20 times, and each sample must hold four
        // different characters that fit.
        for (int i = 0; i < 20; i++)
        {
            var chars = GameWorldModifierInfinite.GetRandomChars(4);
            Assert.Equal(4, chars.Distinct().Count());
            Assert.True(GameWorldModifierInfinite.IsFitFallWords(chars));
        }
    }
}
