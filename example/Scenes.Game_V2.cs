using UnityEngine;

public static partial class Scenes
{
    static void BuildGame_V2()
    {
        Camera();
    }
}
