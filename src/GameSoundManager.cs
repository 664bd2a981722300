/*
 * Holds audio sources for game events; GamePanel plays the combine, pinyin-bubble, move and
 * fast-drop sounds.
 */
using UnityEngine;

public class GameSoundManager : MonoBehaviour
{
    public AudioSource combineSound;
    public AudioSource pinyinBubbleSound;
    public AudioSource moveSound;
    public AudioSource speedupFallSound;
    public AudioSource fitSound;
}
