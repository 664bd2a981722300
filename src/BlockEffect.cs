/*
 * Tags an effect prefab with the name that BlockEffectManager uses to find it.
 */
using UnityEngine;

public class BlockEffect : MonoBehaviour
{
    public string effectName;

}
