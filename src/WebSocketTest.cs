/*
 * Opens a WebSocket at Start, logs each incoming message, sends one greeting and closes the socket
 * on destroy.
 */
using UnityEngine;
using WebSocketSharp;
public class WebSocketTest : MonoBehaviour {

	WebSocket ws;
	void Start () {
		ws = new WebSocket("ws://localhost:4862/aabba");

		ws.OnMessage += (sender, e) =>
			print("Laputa says: " + e.Data);
		ws.Connect();
		ws.Send("BALUS");
	}

	void OnDestroy () {
		if (ws != null) ws.Close();
	}

}
