/*
 * Builds the Tools scene: a camera, an AudioNeedlessInfoClear object, a CombineAnimation given two
 * test words with the expected result, and an AudioClipPlayer on a silent 8-second clip with three
 * points.
 */
using UnityEngine;

public static partial class Scenes
{
    static void BuildTools()
    {
        Camera();
        Obj("AudioNeedlessInfoClear").AddComponent<AudioNeedlessInfoClear>();

        var combine = Obj("CombineAnimation").AddComponent<CombineAnimation>();
        // The two test words sit at x -100 and 100 on the scene root, each showing 木.
        combine.testWord = new[] { TestWord(-100), TestWord(100) };
        combine.testResult = "林";
        var prefab = CombineAnimationPrefab();
        combine.elementPrefab = prefab.elementPrefab;
        combine.masterPrefab = prefab.masterPrefab;

        var player = Obj("AudioClipPlayer").AddComponent<AudioClipPlayer>();
        player.audioSource = player.gameObject.AddComponent<AudioSource>();
        player.audioSource.clip = Clip("Clips", 8);
        player.clipPoints = new[] { 2f, 4.5f, 6f };
    }

    static WordObject TestWord(float x)
    {
        // A null parent leaves the word at the root, so x here is a world position.
        var word = Obj("TestWord", null, x, 0).AddComponent<WordObject>();
        word.text = Text("Text", word.transform, 0, 0, "木");
        return word;
    }
}
