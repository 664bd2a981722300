/*
 * Builds the InfiniteLevel menu scene: four subject texts, the best-score block, the Refresh,
 * Start and Return buttons, and a NextStage animator. It also holds TargetTextObj, which the play
 * scenes use for their target text.
 */
using UnityEngine;

public static partial class Scenes
{
    static void BuildInfiniteLevel()
    {
        Camera();
        Bgm(menuMusic);
        var ui = Obj("InfiniteLevelUI").AddComponent<InfiniteLevelUI>();
        var root = ui.transform;
        ui.fallWordUI = new TargetText[4];
        for (int i = 0; i < 4; i++)
        {
            // x = (i - 1.5) * 200 spaces the four subjects at -300, -100, 100 and 300.
            ui.fallWordUI[i] = TargetTextObj("Subject" + i, root, (i - 1.5f) * 200, 400);
        }
        ui.bestScoreTitle = Text("BestScoreTitle", root, 0, 0, "最好成绩").gameObject;
        ui.bestFallWordTextLeft = Text("BestFallWordLeft", root, -200, -100, "题目").gameObject;
        ui.bestFallWordText = Text("BestFallWord", root, 100, -100);
        ui.bestScoreTextLeft = Text("BestScoreLeft", root, -200, -200, "成绩").gameObject;
        ui.bestScoreText = Text("BestScore", root, 100, -200);
        ui.bestScoreText_EN = Text("BestScore_EN", root, 100, -260);
        // Refresh and Start get no click handler here.
        ui.refreshSubjectButton = Button("Refresh", root, -250, 200, 300, 120, null, "换一题");
        ui.adText = Text("ADText", ui.refreshSubjectButton.transform, 0, -80, "看广告").gameObject;
        ui.startButton = Button("Start", root, 250, 200, 300, 120, null, "开始");
        Button("Return", root, -440, 860, 150, 150, ui.OnReturn, "返回");
        ui.clickSound = ClickSound(root);
        ui.audioFader = Fader(root, bgmMixer);
        ui.nextStageAnimator = Anim(Obj("NextStage", root), false, "NextStage");
    }

    /// <summary>A TargetText whose "FitWordTarget" animation calls OnFitWordTargetEnd at its end.</summary>
    static TargetText TargetTextObj(string name, Transform parent, float x, float y, float length = 0.5f)
    {
        var text = Text(name, parent, x, y);
        var target = text.gameObject.AddComponent<TargetText>();
        target.text = text;
        target.textAnimation = Anim(text.gameObject, true);
        // The event fires length seconds into FitWordTarget: 0.5 s by default, while the Game
        // scene passes GameTarget's targetWaitTime.
        target.textAnimation.AddEvent("FitWordTarget", length, "OnFitWordTargetEnd");
        return target;
    }
}
