/*
 * Base of rule components; Modify installs a GameWorld's words, targets and callbacks, as
 * GameWorldModifierInfinite does.
 */
using UnityEngine;

public abstract class GameWorldModifier : MonoBehaviour
{
    public abstract void Modify(GameWorld world);
}
