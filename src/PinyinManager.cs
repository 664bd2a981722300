using UnityEngine;

/// <summary>
/// Shows a character's reading in a bubble above it, plays the bubble sound, and removes the bubble
/// after showTime seconds.
/// </summary>
public class PinyinManager : MonoBehaviour
{
    public TextMesh bubblePrefab;
    public float showTime = 1.5f;

    public void CreatePinyinShow(string[] pinyin, Vector3 position, AudioSource sound)
    {
        TextMesh bubble = Instantiate(bubblePrefab, position, Quaternion.identity);
        bubble.gameObject.SetActive(true);
        bubble.text = GameCharacter.GetPinyinString(pinyin);
        if (sound)
        {
            sound.Play();
        }
        Destroy(bubble.gameObject, showTime);
    }
}
