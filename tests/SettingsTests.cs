/*
 * Checks settings and screen helpers: volume sliders writing decibels to the mixers in Scenes and
 * coming back after a restart, the language button, background music across scenes with its fade,
 * the Main layout, and ScreenAlign. The ScreenAlign tests skip TestHost: Align resets Engine and
 * builds a camera and a 100 × 100 sprite. It enables each listed edge by looking the field up by
 * name, then steps the engine once so the layout runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static float Mixer(UnityEngine.Audio.AudioMixer mixer, string name)
    {
        float value;
        mixer.GetFloat(name, out value);
        return value;
    }

    [Fact]
    public void SlidersSetDecibelsAndTheSavedVolumesComeBack()
    {
        using (var t = new TestHost("Main"))
        {
            // A press at x -150 sets the sound volume to -18.75 dB, and the far left sets -1000.
            // The press at 150 on the sound slider is the last sound value before release. A click
            // at (300, -570) sets the music volume to 0.
            t.Run("pointer -150 -450", "press");
            Assert.Equal(-18.75f, Mixer(Scenes.soundMixer, "volumeConfig"), 3);
            t.Run("pointer -300 -450");
            Assert.Equal(-1000, Mixer(Scenes.soundMixer, "volumeConfig"));
            t.Run("pointer 150 -450", "unpress", "pointer 300 -570", "press", "unpress");
            Assert.Equal(0, Mixer(Scenes.bgmMixer, "volumeConfig"));
        }
        // The mixer is overwritten between hosts, so the second host's value must come from the
        // save. That value is -6.25 dB with a slider fill of 0.75.
        Scenes.soundMixer.SetFloat("volumeConfig", 5);
        using (var t = new TestHost("Main", false))
        {
            t.Run("wait 0.1");
            Assert.Equal(-6.25f, Mixer(Scenes.soundMixer, "volumeConfig"), 3);
            Assert.Equal(0.75f, TestHost.Find<AudioConfig>().soundConfigSlider.fill, 3);
        }
    }

    [Fact]
    public void LanguageButtonSwitchesReordersAndIsKept()
    {
        using (var t = new TestHost("Main"))
        {
            var switcher = TestHost.Find<LanguageSwitcher>();
            t.Run("click Language");
            Assert.Equal(SystemLanguage.English, LanguageManager.singleton.language);
            // During the switch the two sorting groups are ordered 2 and 1. They settle to 0 and 1
            // within 0.2 s, and the English sprite is still shown in a new host that keeps the
            // save.
            Assert.Equal(new[] { 2, 1 }, switcher.sortingGroups.Select(g => g.sortingOrder));
            t.Run("wait 0.2");
            Assert.Equal(new[] { 0, 1 }, switcher.sortingGroups.Select(g => g.sortingOrder));
        }
        using (var t = new TestHost("Main", false))
        {
            Assert.Contains("LanguageSprite0 (400, 850) sprite LanguageEnglish", t.Run("wait 0.1", "show"));
        }
    }

    [Fact]
    public void MusicStaysAcrossScenesBlendsAndFades()
    {
        using var t = new TestHost("Main");
        var bgm = TestHost.Find<BGMManager>();
        t.Run("wait 0.6");
        Assert.Equal(0, Mixer(Scenes.bgmMixer, "volume"));
        t.Run("click Level", "wait 0.6");
        // Leaving Main lowers the music to -25 dB. After the new scene loads it returns to 0, and
        // the clip has not been restarted.
        Assert.Equal(-25, Mixer(Scenes.bgmMixer, "volume"));
        t.Run("wait 1.1");
        // Only one scene object carries a BGMManager, and it is the one found at the start.
        Assert.Same(bgm, Assert.Single(Engine.sceneObjects, go => go.GetComponent<BGMManager>()).GetComponent<BGMManager>());
        Assert.Equal(1, bgm.audioSource.playCount);
        t.Run("wait 0.5");
        Assert.Equal(0, Mixer(Scenes.bgmMixer, "volume"));

        // Halfway through the change the old clip still plays at about half volume. Then the new
        // clip starts and rises to full volume, the second play.
        Scenes.Bgm(Scenes.gameMusic); // a scene with the other clip wakes
        Assert.EndsWith("MenuMusic -> GameMusic\n", t.Output);
        t.Run("wait 0.5");
        Assert.Equal(Scenes.menuMusic, bgm.audioSource.clip);
        Assert.InRange(bgm.audioSource.volume, 0.4f, 0.6f);
        t.Run("wait 1");
        Assert.Equal(Scenes.gameMusic, bgm.audioSource.clip);
        t.Run("wait 1");
        Assert.Equal(1, bgm.audioSource.volume);
        Assert.Equal(2, bgm.audioSource.playCount);
    }

    [Fact]
    public void ScreenHelpersShowTheirResults()
    {
        using var t = new TestHost("Main");
        // After 3.5 s the layout on a 1080 × 1920 screen has settled, and no cursor is shown.
        var shown = t.Run("wait 3.5", "show");
        Assert.Contains("Background (0, 0) sprite blank RGBA(1.000, 1.000, 1.000, 1.000) size 1080x1920", shown);
        Assert.Contains("Title (0, 710) sprite blank RGBA(1.000, 1.000, 1.000, 0.800) size 600x200", shown);
        Assert.Contains("TitleText (0, 710) text \"汉字合成\" RGBA(1.000, 1.000, 1.000, 0.800)", shown);
        Assert.Contains("Cloud (-400, 600)", shown);
        Assert.Contains("Tree (-380, -780) animation Sway at 4.00 s", shown);
        Assert.Contains("Hill2 (300, -860) sprite blank RGBA(0.600, 0.800, 0.600, 1.000)", shown);
        Assert.Contains("Maker (300, -920) text \"制作\" RGBA(0.500, 0.500, 0.500, 1.000)", shown);
        Assert.DoesNotContain("Cursor", shown);
    }

    static float[] Rounded(Vector2 position, Vector2 size)
    {
        // Values are rounded to two places so float error does not break exact comparisons.
        return new[] { position.x, position.y, size.x, size.y }.Select(v => (float)System.Math.Round(v, 2)).ToArray();
    }

    static ScreenAlign Align(string settings)
    {
        Engine.Reset();
        new GameObject("Camera").AddComponent<Camera>();
        var sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        sprite.size = new Vector2(100, 100);
        var align = sprite.gameObject.AddComponent<ScreenAlign>();
        align.spriteRenderer = sprite;
        foreach (var setting in settings.Split(' '))
        {
            var pair = setting.Split('=');
            var edge = (ScreenAlign.AlignSetting)typeof(ScreenAlign).GetField(pair[0]).GetValue(align);
            edge.enabled = true;
            // A value ending in px is in pixels; otherwise it is a fraction of the camera view.
            // For example, left=10px gives -540 + 10 + 50 = -480, and right=.1 gives 540 − 108 −
            // 50 = 382.
            edge.isPixel = pair[1].EndsWith("px");
            edge.value = float.Parse(pair[1].Replace("px", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        // One step lets ScreenAlign place and size the sprite.
        Engine.Step(0.1f);
        return align;
    }

    // The camera shows x -540..540 and y -960..960; the sprite starts at (0, 0), 100 x 100.
    [Theory]
    [InlineData("left=.1 right=200px", -46, 0, 772, 100)]
    [InlineData("left=40px horizontalCenter=.2", -304, 0, 392, 100)]
    [InlineData("right=.1 horizontalCenter=20px", 226, 0, 412, 100)]
    [InlineData("left=10px", -480, 0, 100, 100)]
    [InlineData("right=.1", 382, 0, 100, 100)]
    [InlineData("horizontalCenter=.1", 108, 0, 100, 100)]
    [InlineData("top=.1 bottom=100px", 0, -46, 100, 1628)]
    [InlineData("top=20px", 0, 890, 100, 100)]
    [InlineData("bottom=.05", 0, -814, 100, 100)]
    [InlineData("verticalCenter=-30px left=.5 right=.5", 0, -30, 0, 100)]
    public void ScreenAlignPlacesAndSizesAgainstTheCamera(string settings, float x, float y, float width, float height)
    {
        var align = Align(settings);
        // With both left=.1 and right=200px, the edges fall at -432 and 340, giving a width of 772
        // centred at -46.
        Assert.Equal(new[] { x, y, width, height }, Rounded(align.transform.position, align.spriteRenderer.size));
    }

    [Fact]
    public void ScreenAlignFollowsItsReferencesAndStopsWhenDisabled()
    {
        var align = Align("left=.5px top=.25");
        var reference = new GameObject("Reference").AddComponent<SpriteRenderer>();
        reference.transform.position = new Vector3(100, 200);
        reference.size = new Vector2(400, 600);
        align.relativePosition = align.relativeSize = reference;
        Engine.Step(0.1f);
        // Against the reference (centre 100, 200, size 400 × 600), left=.5px gives -100 + 0.5 + 50
        // = -49.5. top=.25 gives 500 − 150 − 50 = 300.
        Assert.Equal(new[] { -49.5f, 300, 100, 100 }, Rounded(align.transform.position, align.spriteRenderer.size));

        align.topPositionTransform = new GameObject("Top").transform;
        align.topPositionTransform.position = new Vector3(0, 300);
        align.bottomPositionTransform = new GameObject("Bottom").transform;
        Engine.Step(0.1f);
        // The Top and Bottom transforms, at y 300 and 0, now set the vertical edges, so the sprite
        // spans height 300 centred at 150.
        Assert.Equal(new[] { -49.5f, 150, 100, 300 }, Rounded(align.transform.position, align.spriteRenderer.size));

        align.spriteRenderer = null;
        align.xPerUnit = 2;
        align.right.enabled = true;
        Engine.Step(0.1f);
        // With no sprite, the size goes to the scale, divided by xPerUnit. The span -99.5 to 300
        // is 399.5 wide, so the centre is 100.25 and the x scale is 199.75.
        Assert.Equal(new[] { 100.25f, 150, 199.75f, 1 }, Rounded(align.transform.position, align.transform.localScale));

        // globalEnabled is static, so it is set back after this check to keep other tests
        // unaffected.
        ScreenAlign.globalEnabled = false;
        reference.transform.position = Vector3.zero;
        Engine.Step(0.1f);
        Assert.Equal(100.25f, align.transform.position.x);
        ScreenAlign.globalEnabled = true;
    }
}
