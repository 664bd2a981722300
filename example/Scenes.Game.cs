/*
 * Builds the Game scene in code: a board with its GridPanel, then GameManager, GameLevel and
 * GameTarget, each handed references to the others in both directions, followed by the shared
 * GameUI and GameInput pieces and a block effect manager. GameLevel is the play object here; no
 * GameWorld or GameInputData is made, so null goes in their place.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A level: GameManager feeds GameLevel the level that GameManager.level names.</summary>
    static void BuildGame()
    {
        Camera();
        Bgm(gameMusic);

        // The 6 x 9 board of 100-unit cells, centred on the screen; row 0 at the bottom.
        var board = Obj("Board", null, -250, -450).transform;
        var gridPanel = Obj("GridPanel", board).AddComponent<GridPanel>();
        // The cell prefab and the blocked-cell prefab share the 100-unit size of the board cells,
        // and the blocked one differs only by its gray tint.
        gridPanel.gridPrefab = Prefab(Sprite("Grid", null, 0, 0, 100, 100).gameObject);
        var block = Sprite("BlockGrid", null, 0, 0, 100, 100);
        block.color = Color.gray;
        gridPanel.blockGridPrefab = Prefab(block.gameObject);

        // GameManager reads the pointer before GameLevel uses it.
        var manager = Obj("GameManager").AddComponent<GameManager>();
        manager.nextWord = Text("NextWord", manager.transform, 380, 640);
        manager.nextWordPinyin = Text("NextWordPinyin", manager.transform, 380, 560);
        manager.pinyinManager = PinyinObjects();
        var level = Obj("GameLevel").AddComponent<GameLevel>();
        level.wordRoot = Obj("Words", board).transform;
        level.brushRoot = Obj("Tips", board).transform;
        level.spawnX = 3;
        // With row 0 at the bottom, a spawnY equal to the board height puts new pieces one row
        // above the top row, at column 3.
        level.spawnY = level.height;
        level.wordPrefab = WordPrefab().gameObject;
        level.positionTipPrefab = PositionTipPrefab();
        level.combineAnimationPrefab = CombineAnimationPrefab();
        level.moveSound = Sound("MoveSound", level.transform);
        level.speedupFallSound = Sound("SpeedupFallSound", level.transform);
        level.combineSound = Sound("CombineSound", level.transform);
        level.pinyinBubbleSound = Sound("PinyinBubbleSound", level.transform);
        level.fitSound = Sound("FitSound", level.transform);
        level.gridPanel = gridPanel;
        gridPanel.gameLevel = level;

        manager.gameLevel = level;
        level.gameManager = manager;

        var target = Obj("GameTarget").AddComponent<GameTarget>();
        target.targetText = TargetTextObj("TargetText", target.transform, -380, 640, target.targetWaitTime);
        target.gameLevel = level;
        level.gameTarget = target;
        manager.gameTarget = target;

        // Null parent and null GameWorld, because in this scene GameUI works through the
        // GameLevel.
        var ui = GameUIObjects(null, level, null);
        level.gameUI = ui;
        manager.gameUI = ui;
        GameInputObjects(null, ui, level, null);

        var effects = Obj("BlockEffectManager").AddComponent<BlockEffectManager>();
        var fire = Sprite("FireEffect", null, 0, 0, 100, 100).gameObject.AddComponent<BlockEffect>();
        fire.effectName = "fire";
        // The fire prefab is stored inactive.
        fire.gameObject.SetActive(false);
        effects.effects = new[] { Prefab(fire) };
    }
}
