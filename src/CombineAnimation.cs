/*
 * Builds the merge animation. One master object sits on the target word and carries the result
 * text. Every other word gets an element that slides toward the target. Inspector test fields let
 * the animation run from words already placed in the scene.
 */
using UnityEngine;

public class CombineAnimation : MonoBehaviour
{
    public float timeLength = 1;

    public CombineAnimationElement elementPrefab;
    public CombineAnimationMaster masterPrefab;

    public WordObject[] testWord;
    public bool doTest;
    public string testResult;
    public void PlayAnimation(WordObject[] words, WordObject target, string result)
    {
        transform.position = Vector3.zero;
        CombineAnimationMaster master = Instantiate(masterPrefab);
        master.transform.parent = transform;
        master.PlayAnimation(target, result);
        master.sortingGroup.enabled = true;
        // Raises the master's sorting order by the number of words and keeps that value as a base.
        // Elements are then ordered at or below the master.
        int layer = master.sortingGroup.sortingOrder += words.Length;
        for (int i = 0;i< words.Length;++i)
        {
            WordObject w = words[i];
            if (w != target)
            {
                CombineAnimationElement e = Instantiate(elementPrefab);
                e.sortingGroup.enabled = true;
                // Elements farther from the target, measured in grid steps along x plus y, draw
                // lower. For example, a master order of 0 with 3 words gives a base of 3, and a
                // word two cells away gets order 1.
                e.sortingGroup.sortingOrder = layer- Mathf.Abs(w.x - target.x) - Mathf.Abs(w.y - target.y);
                e.transform.parent = transform;
                e.PlayAnimation(w, target);
            }
        }

    }



    /// <summary>
    /// When doTest is set, the test runs once on the next frame, and then this component disables
    /// itself so Update stops.
    /// </summary>
    private void Update()
    {
        if (doTest)
        {
            Test();
            enabled = false;
        }
    }

    /// <summary>
    /// Elements and the master read character._char, so each test word's character is first
    /// resolved from its displayed text. The test words are hidden after the animation starts.
    /// </summary>
    [ContextMenu("Test")]
    public void Test(){
        for(int i = 0;i<testWord.Length;++i)
        {
            testWord[i].character = GameSetting.singleton.getCharacter( testWord[i].text.text);
        }

        PlayAnimation(testWord, testWord[0], testResult);


        for (int i = 0; i < testWord.Length; ++i)
        {
            testWord[i].gameObject.SetActive(false);
        }
    }

}
