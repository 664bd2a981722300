/*
 * Builds the Game_V2 scene in infinite mode: a GameWorld with its GamePanel, sound manager,
 * next-word display and pinyin bubbles, a GameWorldModifierInfinite that shows the target, the
 * shared GameUI, and a GameManager2 holding the single world. Input reaches the world through one
 * GameInputData that GameWorld and GameInput share.
 */
using UnityEngine;

public static partial class Scenes
{
    static void BuildGame_V2()
    {
        Camera();
        Bgm(gameMusic);
        var inputData = Obj("GameInputData").AddComponent<GameInputData>();
        var world = Obj("GameWorld").AddComponent<GameWorld>();
        world.inputData = inputData;
        var panel = world.gamePanel = world.gameObject.AddComponent<GamePanel>();
        // The board origin is at (-330, -660), with cells of 132 units.
        var board = Obj("Board", world.transform, -330, -660).transform;
        panel.gridRoot = Obj("Grids", board).transform;
        panel.wordRoot = Obj("Words", board).transform;
        panel.tipRoot = Obj("Tips", board).transform;
        panel.gridPrefab = Prefab(Sprite("Grid", null, 0, 0, 132, 132).gameObject);
        panel.wordPrefab = WordPrefab();
        // Nothing highlights a word here, so a removed line fades each word whole.
        panel.wordPrefab.alphaGroup.Reset();
        // The blocked-word prefab is a second tile whose alpha group keeps the two-member list
        // that WordPrefab gives it.
        panel.blockWordPrefab = WordPrefab();
        panel.positionTipPrefab = PositionTipPrefab();
        panel.combineAnimationPrefab = CombineAnimationPrefab();
        var sounds = panel.gameSoundManager = Obj("GameSoundManager", world.transform).AddComponent<GameSoundManager>();
        sounds.combineSound = Sound("CombineSound", sounds.transform);
        sounds.pinyinBubbleSound = Sound("PinyinBubbleSound", sounds.transform);
        sounds.moveSound = Sound("MoveSound", sounds.transform);
        sounds.speedupFallSound = Sound("SpeedupFallSound", sounds.transform);
        sounds.fitSound = Sound("FitSound", sounds.transform);
        Text("NextLabel", world.transform, 400, 700, "下一个");
        panel.nextWord = Text("NextWord", world.transform, 400, 600);
        panel.pinyinManager = PinyinObjects();
        var effects = Obj("BlockEffectManager").AddComponent<BlockEffectManager>();
        // Unlike in the Game scene, the fire prefab here is a bare object rather than a sprite,
        // and it is not deactivated.
        var fire = Obj("FireEffect").AddComponent<BlockEffect>();
        fire.effectName = "fire";
        effects.effects = new[] { Prefab(fire) };

        var modifier = Obj("GameWorldModifierInfinite").AddComponent<GameWorldModifierInfinite>();
        modifier.targetText = TargetTextObj("Target", modifier.transform, 0, 650);
        var ui = GameUIObjects(null, null, world);
        // Adds a second Replay and Return pair directly on the succeed screen, at -150 and -350.
        ScreenButtons(ui, ui.succeedRoot, -150);
        // GameInput only fills GameInputData here: its GameLevel never starts.
        GameInputObjects(null, ui, Obj("GameLevel").AddComponent<GameLevel>(), inputData);

        var manager = Obj("GameManager2").AddComponent<GameManager2>();
        manager.gameMode = GameMode.infinite;
        manager.worlds = new[] { world };
        manager.modifiers_infinite = new GameWorldModifier[] { modifier };
        // An empty level list rather than null; only the infinite list holds a modifier.
        manager.modifiers_level = new GameWorldModifier[0];
        manager.ui = ui;
    }
}
