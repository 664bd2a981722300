// Shared building blocks of the play scenes (Game and Game_V2): GameUI with its pause, succeed and
// fail screens, and GameInput with its key buttons.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>GameUI with every object it uses; the screens start hidden.</summary>
    public static GameUI GameUIObjects(Transform parent, GameLevel gameLevel, GameWorld gameWorld)
    {
        // Expects either a GameLevel (as in the Game scene) or a GameWorld (as in Game_V2), with
        // null for the other. Every screen is built under one GameUI object and hidden before the
        // method returns. GameInputObjects relies on the key tip colliders and the KeyConfig
        // button made here, so it must run after this.
        var ui = Obj("GameUI", parent).AddComponent<GameUI>();
        var root = ui.transform;
        ui.gameLevel = gameLevel;
        ui.gameWorld = gameWorld;
        ui.clickSound = ClickSound(root);
        ui.audioFader = Fader(root, bgmMixer);
        ui.succeedSound = Sound("SucceedSound", root);
        ui.failSound = Sound("FailSound", root);
        ui.overAnimationName = "over";

        ui.levelText = Text("LevelText", root, 0, 860);
        ui.levelText_EN = Text("LevelText_EN", root, 0, 800);
        ui.levelTextMesh = Tmp("LevelTextMesh", root, 0, 740);
        ui.levelTextMesh_EN = Tmp("LevelTextMesh_EN", root, 0, 700);
        // Only the pause button's collider is kept on GameUI.
        ui.pauseButtonCollider = Button("Pause", root, 440, 860, 150, 150, ui.OnPause, "暂停").buttonCollider;

        // The key tips under the board; their buttons answer only while paused.
        ui.keyTipRoot = Obj("KeyTip", root, 0, -750);
        ui.keyTipAnimator = Anim(ui.keyTipRoot, true, "KeyTip");
        ui.keyTipColliders = new Collider2D[3];
        string[] keys = { "LeftKey", "DownKey", "RightKey" };
        for (int i = 0; i < 3; i++)
        {
            // (i - 1) * 300 places LeftKey, DownKey and RightKey at x -300, 0 and 300; this index
            // order is the one GameInputObjects maps to left, down and right.
            var key = Button(keys[i], ui.keyTipRoot.transform, (i - 1) * 300, 0, 200, 150, null);
            Text(keys[i] + "Text", key.transform, 0, 0);
            // No click handler is given and the collider starts disabled, so these key buttons
            // cannot be clicked until something enables the collider.
            key.buttonCollider.enabled = false;
            ui.keyTipColliders[i] = key.buttonCollider;
        }
        ui.keyTipAlphaGroup = ui.keyTipRoot.AddComponent<SpriteAlphaGroup>();
        // The alpha group is added and reset only once the three key buttons exist under KeyTip.
        ui.keyTipAlphaGroup.Reset();
        ui.keyConfig = Obj("KeyConfig", root, 0, -580);
        // No handler is given here; GameInputObjects attaches ResetKeyConfig to this button.
        Button("ResetKeys", ui.keyConfig.transform, 0, 0, 300, 100, null, "重置按键");
        ui.keyConfig.SetActive(false);

        ui.pauseRoot = Obj("PauseRoot", root);
        // The pause screen runs top to bottom: Continue at 200, Replay at 0 and Return at -200,
        // with the audio sliders placed from 520.
        Button("Continue", ui.pauseRoot.transform, 0, 200, 400, 150, ui.OnContinue, "继续");
        ScreenButtons(ui, ui.pauseRoot, 0);
        AudioConfigObjects(ui.pauseRoot.transform, 520);
        ui.pauseRoot.SetActive(false);

        ui.succeedRoot = Obj("SucceedRoot", root);
        ui.succeedAnimation = Obj("SucceedAnimation", ui.succeedRoot.transform, 0, 450).AddComponent<Spine.Unity.SkeletonAnimation>();
        ui.finalScoreTextMesh = Tmp("FinalScore", ui.succeedRoot.transform, 0, 280);
        ui.finalScoreTextMesh_EN = Tmp("FinalScore_EN", ui.succeedRoot.transform, 0, 220);
        // The succeed screen holds two alternative button sets, Next and NextAD, each placed over
        // Replay at -150 and Return at -350; both sets start hidden, along with the screen.
        ui.succeedButtonNormal = Obj("SucceedButtonNormal", ui.succeedRoot.transform);
        ui.nextLevelButton = Button("Next", ui.succeedButtonNormal.transform, 0, 50, 400, 150, ui.OnNext, "下一关");
        ScreenButtons(ui, ui.succeedButtonNormal, -150);
        ui.succeedButtonAD = Obj("SucceedButtonAD", ui.succeedRoot.transform);
        ui.nextLevelButtonAD = Button("NextAD", ui.succeedButtonAD.transform, 0, 50, 400, 150, ui.OnPlayNextLevelAD, "看广告进入下一关");
        ScreenButtons(ui, ui.succeedButtonAD, -150);
        ui.succeedButtonNormal.SetActive(false);
        ui.succeedButtonAD.SetActive(false);
        ui.succeedRoot.SetActive(false);

        ui.failRoot = Obj("FailRoot", root);
        ui.failAnimation = Obj("FailAnimation", ui.failRoot.transform, 0, 450).AddComponent<Spine.Unity.SkeletonAnimation>();
        // Only the fail animation gets its name here.
        ui.failAnimation.AnimationName = "fail";
        ui.failButtonNormal = Obj("FailButtonNormal", ui.failRoot.transform);
        ScreenButtons(ui, ui.failButtonNormal, -150);
        ui.failButtonAD = Obj("FailButtonAD", ui.failRoot.transform);
        Button("SkipAD", ui.failButtonAD.transform, 0, 50, 400, 150, ui.OnPlaySkipAD, "看广告跳过本关");
        ScreenButtons(ui, ui.failButtonAD, -150);
        ui.failButtonNormal.SetActive(false);
        ui.failButtonAD.SetActive(false);
        ui.failRoot.SetActive(false);

        // A hidden full-screen sprite, 1080 by 1920.
        ui.loadFade = Sprite("LoadFade", root, 0, 0, 1080, 1920).gameObject;
        ui.loadFade.SetActive(false);
        return ui;
    }

    /// <summary>Replay and Return, from `y` downwards.</summary>
    static void ScreenButtons(GameUI ui, GameObject screen, float y)
    {
        // Return sits 200 below Replay: y 0 gives 0 and -200, and y -150 gives -150 and -350.
        Button("Replay", screen.transform, 0, y, 400, 150, ui.OnReplay, "重玩");
        Button("Return", screen.transform, 0, y - 200, 400, 150, ui.OnReturn, "返回");
    }

    /// <summary>GameInput joined to GameUI's key buttons: a click on a key's button waits for the key to bind.</summary>
    public static GameInput GameInputObjects(Transform parent, GameUI ui, GameLevel gameLevel, GameInputData inputData)
    {
        var input = Obj("GameInput", parent).AddComponent<GameInput>();
        input.gameUI = ui;
        input.gameLevel = gameLevel;
        input.inputData = inputData;
        var configs = new KeyConfigButton[3];
        var texts = new TextMesh[3];
        for (int i = 0; i < 3; i++)
        {
            // Reads the key tip colliders that GameUIObjects made, so GameUI must be built first.
            var key = ui.keyTipColliders[i].gameObject;
            var config = key.AddComponent<KeyConfigButton>();
            // The first TextMesh under the key, searched with inactive objects included, becomes
            // both the binding text and the object that KeyConfigButton hides.
            texts[i] = key.GetComponentsInChildren<TextMesh>(true)[0];
            config.hideWhenShow = texts[i].gameObject;
            // Each KeyConfigButton stays disabled until a click on its key's button enables it;
            // config is declared inside the loop, so each lambda enables its own key's
            // KeyConfigButton.
            config.enabled = false;
            key.GetComponent<ColliderButton>().onClick.AddListener(() => config.enabled = true);
            configs[i] = config;
        }
        input.leftKeyConfig = configs[0];
        input.downKeyConfig = configs[1];
        input.rightKeyConfig = configs[2];
        input.leftKeyText = texts[0];
        input.downKeyText = texts[1];
        input.rightKeyText = texts[2];
        // Inactive objects must be included in the search because KeyConfig is hidden; the first
        // ColliderButton found there is ResetKeys.
        var reset = ui.keyConfig.GetComponentsInChildren<ColliderButton>(true)[0];
        reset.onClick.AddListener(input.ResetKeyConfig);
        input.resetButton = reset.gameObject;
        return input;
    }

    /// <summary>The character tile that both boards instantiate.</summary>
    public static WordObject WordPrefab()
    {
        var go = Obj("Word");
        var word = go.AddComponent<WordObject>();
        // The backside starts disabled; the block, text, animator and sorting group all sit on or
        // under the one Word object.
        word.backsideSprite = Sprite("Backside", go.transform, 0, 0, 100, 100);
        word.backsideSprite.enabled = false;
        word.block_foreground = Sprite("Block", go.transform, 0, 0, 100, 100);
        word.text = Text("Text", go.transform, 0, 0);
        word.animator = Anim(go, true);
        word.sortingGroup = go.AddComponent<UnityEngine.Rendering.SortingGroup>();
        // The highlight of the falling piece sets its block's alpha, so the group holds the rest.
        word.alphaGroup = go.AddComponent<SpriteAlphaGroup>();
        word.alphaGroup.spriteRenderers = new[] { word.backsideSprite };
        word.alphaGroup.textMeshs = new[] { word.text };
        return Prefab(word);
    }

    /// <summary>The hint mark on a cell where the piece would make the target.</summary>
    public static GameObject PositionTipPrefab()
    {
        var tip = Sprite("PositionTip", null, 0, 0, 100, 100).gameObject;
        Anim(tip, true, "PositionTip");
        return Prefab(tip);
    }

    /// <summary>The merge animation: each part moves onto the first part, which turns into the result.</summary>
    public static CombineAnimation CombineAnimationPrefab()
    {
        var combine = Obj("CombineAnimation").AddComponent<CombineAnimation>();
        // The element and the master are each a TextMesh object with its own sorting group, and
        // only the master has an animator.
        var element = Text("CombineElement", null, 0, 0).gameObject.AddComponent<CombineAnimationElement>();
        element.text = element.GetComponent<TextMesh>();
        element.sortingGroup = element.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
        combine.elementPrefab = Prefab(element);
        var master = Text("CombineMaster", null, 0, 0).gameObject.AddComponent<CombineAnimationMaster>();
        master.text = master.GetComponent<TextMesh>();
        master.sortingGroup = master.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
        master.animator = Anim(master.gameObject, true, "Combine");
        // At animatorWaitTime seconds into its Combine animation, the master calls SetTargetText.
        master.animator.AddEvent("Combine", master.animatorWaitTime, "SetTargetText");
        combine.masterPrefab = Prefab(master);
        return Prefab(combine);
    }

    /// <summary>The pinyin bubble; PinyinManager activates each copy.</summary>
    public static PinyinManager PinyinObjects()
    {
        var pinyin = Obj("PinyinManager").AddComponent<PinyinManager>();
        pinyin.bubblePrefab = Text("PinyinBubble", null, 0, 0);
        // The bubble template is kept inactive.
        pinyin.bubblePrefab.gameObject.SetActive(false);
        Prefab(pinyin.bubblePrefab);
        return pinyin;
    }
}
