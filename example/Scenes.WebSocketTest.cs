/*
 * Builds the WebSocketTest scene: a camera and one WebSocketTest object.
 */
using UnityEngine;

public static partial class Scenes
{
    static void BuildWebSocketTest()
    {
        Camera();
        Obj("WebSocketTest").AddComponent<WebSocketTest>();
    }
}
