/*
 * Keeps a static reference to an instance and spawns named effect prefabs at a world position.
 */
using UnityEngine;

public class BlockEffectManager : MonoBehaviour
{
    public static BlockEffectManager singleton { get; private set; }
    public BlockEffect[] effects;

    private void Awake()
    {
        // Each instance's Awake overwrites the reference, so the last instance to wake wins.
        singleton = this;
    }

    public void PlayEffect(Vector2 position, string effectName)
    {
        // Linear search by name; if several effects share a name, the first one in the array is
        // used.
        BlockEffect prefab = System.Array.Find(effects, (e) => e.effectName == effectName);
        if (prefab)
        {
            Instantiate(prefab, position, Quaternion.identity).gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError("Missing Block Effect " + effectName);
        }
    }
}
