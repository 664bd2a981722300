// Prefabs of the play scenes: the word tile and the combine animation.
using UnityEngine;
using UnityEngine.Rendering;

public static partial class Scenes
{
    /// <summary>A word tile: block, text and backside (the "WordTurn" animation turns it), with an alpha group over them.</summary>
    public static WordObject WordPrefab(string name)
    {
        var word = Obj(name).AddComponent<WordObject>();
        word.backsideSprite = Sprite("Backside", word.transform, 0, 0, 128, 128);
        word.backsideSprite.sortingOrder = -1;
        word.block_foreground = Sprite("Block", word.transform, 0, 0, 128, 128);
        word.text = Text("Text", word.transform, 0, 0);
        word.animator = Anim(word.gameObject, true);
        word.alphaGroup = word.gameObject.AddComponent<SpriteAlphaGroup>();
        word.alphaGroup.Reset();
        return Prefab(word);
    }

    /// <summary>The combine animation: the parts move to the first part, whose text turns into the result.</summary>
    public static CombineAnimation CombineAnimationPrefab()
    {
        var combine = Obj("CombineAnimation").AddComponent<CombineAnimation>();
        var element = Obj("CombineElement").AddComponent<CombineAnimationElement>();
        element.text = Text("Text", element.transform, 0, 0);
        element.sortingGroup = element.gameObject.AddComponent<SortingGroup>();
        combine.elementPrefab = Prefab(element);
        var master = Obj("CombineMaster").AddComponent<CombineAnimationMaster>();
        master.text = Text("Text", master.transform, 0, 0);
        master.sortingGroup = master.gameObject.AddComponent<SortingGroup>();
        master.animator = Anim(master.gameObject, true, "Combine");
        master.animator.AddEvent("Combine", 0.5f, "SetTargetText");
        combine.masterPrefab = Prefab(master);
        return Prefab(combine);
    }
}
