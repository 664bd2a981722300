/*
 * Holds cursor and click-effect prefabs and renderers. It deactivates its own GameObject as soon
 * as it wakes, so that object stays inactive.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour
{
    public GameObject clickPrefab;
    public GameObject mouseTailPrefab;
    public Transform mouseTail;

    public GameObject cursorPrefab;
    public Transform cursor;
    public SpriteRenderer normalCursor;
    public SpriteRenderer pressCursor;


    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
