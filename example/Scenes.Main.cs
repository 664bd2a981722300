/*
 * Builds the Main menu scene: a background stretched by ScreenAlign with the title aligned to it,
 * then the cloud, tree, hills and credits, a cursor, MainUI with the Level, Infinite and Exit
 * buttons, the audio sliders, and a two-language switcher. It also holds AudioConfigObjects and
 * Slider, which GameUIObjects reuses for the pause screen of the play scenes.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static partial class Scenes
{
    static void BuildMain()
    {
        Camera();
        Bgm(menuMusic);
        var root = Obj("Main").transform;

        // Background sized to the camera; the title placed against the background.
        var background = Sprite("Background", root, 0, 0, 100, 100);
        var align = background.gameObject.AddComponent<ScreenAlign>();
        align.spriteRenderer = background;
        // All four edges are enabled, so the background follows every edge of the screen.
        align.left.enabled = align.right.enabled = align.top.enabled = align.bottom.enabled = true;
        var title = Sprite("Title", root, 0, 0, 600, 200);
        align = title.gameObject.AddComponent<ScreenAlign>();
        align.spriteRenderer = title;
        // The title is positioned and sized against the background rather than the screen, with
        // its top edge set at 150 in pixels and centred horizontally.
        align.relativePosition = align.relativeSize = background;
        align.top.enabled = align.top.isPixel = true;
        align.top.value = 150;
        align.horizontalCenter.enabled = true;
        Text("TitleText", title.transform, 0, 0, "汉字合成");
        var titleAlpha = title.gameObject.AddComponent<SpriteAlphaGroup>();
        // Reset runs after the title text child exists, and the group alpha is then set to 0.8.
        titleAlpha.Reset();
        titleAlpha.alpha = 0.8f;

        var cloud = Sprite("Cloud", root, -600, 600, 300, 120).gameObject.AddComponent<LoopMove>();
        cloud.moveDistance = 1200;
        cloud.moveSpeed = 400;
        var tree = Sprite("Tree", root, -380, -780, 200, 300).gameObject;
        var offset = tree.AddComponent<AnimationOffset>();
        offset.animator = Anim(tree, true);
        offset.animationName = "Sway";
        offset.offset = 0.5f;
        var hills = Obj("Hills", root, 0, -860);
        Sprite("Hill1", hills.transform, -300, 0, 500, 200);
        Sprite("Hill2", hills.transform, 300, 0, 500, 200);
        var hillColor = hills.AddComponent<SpriteColorGroup>();
        // One colour covers both hill sprites and is applied after Reset.
        hillColor.Reset();
        hillColor.color = new Color(0.6f, 0.8f, 0.6f, 1f);
        var credits = Obj("Credits", root, 0, -920).AddComponent<TextMeshColorGroup>();
        credits.texts = new[] { Text("Version", credits.transform, -300, 0, "v1.0"), Text("Maker", credits.transform, 300, 0, "制作") };
        credits.color = Color.gray;
        var cursor = Obj("Cursor", root).AddComponent<CursorManager>();
        cursor.normalCursor = Sprite("NormalCursor", cursor.transform, 0, 0, 40, 40);

        var ui = Obj("MainUI", root).AddComponent<MainUI>();
        ui.clickSound = ClickSound(ui.transform);
        ui.audioFader = Fader(ui.transform, bgmMixer);
        ui.nextStageAnimator = Anim(Obj("NextStage", ui.transform), false, "NextStage");
        Button("Level", ui.transform, 0, 200, 400, 150, ui.OnLevel, "开始游戏");
        var infinite = Button("Infinite", ui.transform, 0, 0, 400, 150, ui.OnInfiniteLevel, "无尽模式");
        // One-element arrays; the cast expects Button to have made a BoxCollider2D.
        ui.infiniteButton = new[] { (BoxCollider2D)infinite.buttonCollider };
        ui.infiniteButtonRenderer = new[] { infinite.GetComponent<SpriteRenderer>() };
        // The tip text sits 90 below the Infinite button.
        ui.infiniteButtonTip = new[] { Text("InfiniteTip", ui.transform, 0, -90, "通过第五关解锁").gameObject };
        Button("Exit", ui.transform, 0, -200, 400, 150, ui.Exit, "退出");

        AudioConfigObjects(root, -450);
        var switcher = Obj("LanguageSwitcher", root, 400, 850).AddComponent<LanguageSwitcher>();
        // Index i ties together a language, its sprite, its sorting group and its renderer, and
        // the two groups step down by 10.
        switcher.languages = new[] { SystemLanguage.ChineseSimplified, SystemLanguage.English };
        switcher.languageSprites = new[] { new Sprite("LanguageChinese"), new Sprite("LanguageEnglish") };
        switcher.sortingGroups = new SortingGroup[2];
        switcher.languageSpriteRenderers = new SpriteRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            var group = Obj("Language" + i, switcher.transform, 0, -10 * i);
            switcher.sortingGroups[i] = group.AddComponent<SortingGroup>();
            switcher.languageSpriteRenderers[i] = Sprite("LanguageSprite" + i, group.transform, 0, 0, 120, 80);
        }
        switcher.languageSwitchAnimator = Anim(switcher.gameObject, true);
        // A button laid over the switcher calls OnSwitchNext.
        Button("Language", switcher.transform, 0, 0, 120, 80, switcher.OnSwitchNext);
    }

    /// <summary>AudioConfig with its sound and music sliders, from `y` downwards.</summary>
    public static AudioConfig AudioConfigObjects(Transform parent, float y)
    {
        var config = Obj("AudioConfig", parent, 0, y).AddComponent<AudioConfig>();
        config.soundAudioMixer = soundMixer;
        config.bgmAudioMixer = bgmMixer;
        // The sound slider sits at the config's origin and the music slider 120 below it.
        config.soundConfigSlider = Slider("SoundSlider", config.transform, 0, "音效");
        config.bgmConfigSlider = Slider("BgmSlider", config.transform, -120, "音乐");
        return config;
    }

    /// <summary>A ColliderSlider 600 wide, its fill growing from the left edge.</summary>
    static ColliderSlider Slider(string name, Transform parent, float y, string label)
    {
        var slider = Obj(name, parent, 0, y).AddComponent<ColliderSlider>();
        slider.sliderCollider = slider.gameObject.AddComponent<BoxCollider2D>();
        // The slider is centred at x 0, so its 600-wide collider spans -300 to 300, and the label
        // at -380 sits to the left of it.
        slider.sliderCollider.size = new Vector2(600, 60);
        slider.fillRenderer = Sprite(name + "Fill", slider.transform, 0, 0, 600, 60);
        Text(name + "Label", slider.transform, -380, 0, label);
        return slider;
    }
}
