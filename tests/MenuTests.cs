/*
 * Checks the menu scenes: the first scene leading to Main with ADManager and BGMManager kept, the
 * Main buttons, and the level-select row with its drag, wheel and level buttons. Main is reloaded
 * with "scene Main" so that a changed unlockLevel is read again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsMainAndKeepsAdsAndMusic()
    {
        // The default host starts from the first scene, and after 1.2 s Main is loaded with the
        // same BGMManager still playing.
        using var t = new TestHost();
        var bgm = TestHost.Find<BGMManager>();
        t.Run("wait 1.2");
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.True(TestHost.Find<ADManager>());
        Assert.Same(bgm, TestHost.Find<BGMManager>());
        Assert.True(bgm.audioSource.isPlaying);
    }

    [Fact]
    public void MainOpensLevelSelectEndlessModeAndQuits()
    {
        using var t = new TestHost("Main");
        // While locked, Infinite is drawn grey with a tip under it, and a click on it is not
        // taken.
        var shown = t.Run("wait 0.1", "show", "click Infinite");
        Assert.Contains("Infinite (0, 0) sprite blank RGBA(0.500, 0.500, 0.500, 1.000)", shown);
        Assert.Contains("InfiniteTip (0, -90) text", shown);
        Assert.Contains("no active button: Infinite", shown);
        // The Level scene has not loaded at 1.4 s after the click but has by 1.6 s.
        t.Run("click Level", "wait 1.4");
        Assert.Equal("Main", Application.loadedLevelName);
        t.Run("wait 0.2");
        Assert.Equal("Level", Application.loadedLevelName);
        t.Run("click Return", "wait 0.6");
        Assert.Equal("Main", Application.loadedLevelName);

        // After unlockLevel is raised to 5 and Main is reloaded, the tip is gone and Infinite
        // opens InfiniteLevel.
        GameSetting.singleton.unlockLevel = 5;
        shown = t.Run("scene Main", "show", "click Infinite", "wait 1.6");
        Assert.DoesNotContain("InfiniteTip", shown);
        Assert.Equal("InfiniteLevel", Application.loadedLevelName);
        t.Run("scene Main", "click Exit");
        Assert.True(t.host.hasQuit);
    }

    [Fact]
    public void LevelSelectListsScrollsAndOpensALevel()
    {
        using var t = new TestHost("Level");
        var view = TestHost.Find<LevelScrollView>();
        var ui = TestHost.Find<LevelUI>();
        Assert.Contains("no active button: LEVEL2", t.Run("wait 0.2", "click LEVEL2"));
        // Button titles are stacked one character per line. The first three are unlocked, and the
        // third's lock flag is set.
        Assert.Equal(new[] { "三\n口\n成\n品", "双\n木\n成\n林", "三\n木\n成\n森" }, view.buttons.Take(3).Select(b => b.chineseTextMesh.text));
        Assert.Equal("L\nE\nV\nE\nL\n1", view.buttons[1].englishTextMesh.text);
        Assert.Equal(new[] { false, false, true }, view.buttons.Take(3).Select(b => b.isLock));

        // A drag left: the row follows, keeps moving while slowing down, then stops.
        t.Run("pointer 0 450", "press", "pointer -100 450", "unpress");
        // After the release the row keeps moving, its velocity negative but shrinking toward zero,
        // and it stops within 0.5 s.
        float position = view.position, velocity = ui.velocity;
        t.Run("wait 0.1");
        Assert.True(view.position > position && ui.velocity > velocity && ui.velocity < 0);
        t.Run("wait 0.5");
        Assert.Equal(0, ui.velocity);
        // The wheel: it stops at either end.
        t.Run("scroll -30", "wait 1");
        // The wheel stops at 1010 at one end and at -210 at the other.
        Assert.Equal(1010, view.position, 1);
        t.Run("scroll 30", "wait 1");
        Assert.Equal(-210, view.position, 1);

        // -1 is set first so the assert shows the click set the level. The level button gives
        // level 0, and the later click on 三口成品 is ignored.
        GameManager.level = -1;
        // A second click while the first one's scene loads is not taken.
        t.Run("click LEVEL1", "click 三口成品", "wait 0.6");
        Assert.Equal(0, GameManager.level);
        Assert.False(GameManager.isSpecial);
        Assert.Equal("Game", Application.loadedLevelName);
    }
}
