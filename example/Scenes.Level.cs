/*
 * Builds the level-select scene: LevelUI with its Return button, and a LevelScrollView that lays
 * out copies of an inactive LevelButton template, styled through a LevelButtonStyleSetting with
 * three plain styles and one special style.
 */
using UnityEngine;

public static partial class Scenes
{
    static void BuildLevel()
    {
        Camera();
        Bgm(menuMusic);
        var ui = Obj("LevelUI").AddComponent<LevelUI>();
        ui.clickSound = ClickSound(ui.transform);
        ui.audioFader = Fader(ui.transform, bgmMixer);
        ui.nextStageAnimator = Anim(Obj("NextStage", ui.transform), false, "NextStage");
        Button("Return", ui.transform, -400, 820, 200, 120, ui.OnReturn, "返回");

        // The row of level buttons: the visible area, the scroll view left of it, the scroll bar under it.
        var view = Obj("LevelScrollView", ui.transform, 0, 100).AddComponent<LevelScrollView>();
        ui.levelScrollView = view;
        view.levelUI = ui;
        view.rect = Sprite("Rect", ui.transform, 0, 100, 1000, 800);
        view.root = Obj("Root", view.transform).transform;
        view.scroll = Sprite("Scroll", ui.transform, 0, -400, 800, 20);
        view.scrollBar = Sprite("ScrollBar", ui.transform, 0, -400, 60, 30).transform;
        // Scale stays 1 up to 1 and reaches 0.5 at 2, while alpha stays 1 up to 1 and reaches 0 at
        // 1.5, so a button has faded out before it has shrunk to half size.
        view.scaleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1), new Keyframe(2, 0.5f));
        view.alphaCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1), new Keyframe(1.5f, 0));
        view.offset = -150; // the curves count from each button's middle
        var styles = view.styleSetting = view.gameObject.AddComponent<LevelButtonStyleSetting>();
        styles.styles = new LevelButtonStyle[3];
        for (int i = 0; i < 3; i++) styles.styles[i] = new LevelButtonStyle { backgroundImage = new Sprite("LevelBack" + i) };
        // The special style alone sets a text colour, (1, 0.8, 0.3).
        styles.specialStyles = new[] { new LevelButtonStyle { backgroundImage = new Sprite("SpecialBack"), fontColor = new Color(1f, 0.8f, 0.3f, 1f) } };

        var button = Button("LevelButton", null, 0, 0, 240, 600, null);
        var level = button.gameObject.AddComponent<LevelButton>();
        level.button = button;
        level.backSprite = button.GetComponent<SpriteRenderer>();
        level.scale = Obj("Scale", button.transform).transform;
        // The lock and both texts sit under Scale: the lock 240 below centre, and the Chinese text
        // to the left of the English one.
        level.lockSprite = Sprite("Lock", level.scale, 0, -240, 80, 80);
        level.chineseTextMesh = Tmp("ChineseText", level.scale, -40, 0);
        level.englishTextMesh = Text("EnglishText", level.scale, 40, 0);
        level.spriteRenderers = new[] { level.backSprite, level.lockSprite };
        // The template is inactive, so it never shows itself, and Host.FindButton passes it over.
        button.gameObject.SetActive(false);
        view.buttonPrefab = Prefab(level);
    }
}
