// Stand-in for the server that WebSocketTest talks to: at ws://localhost:4862/aabba it answers
// each message with the message it got. It runs until stopped (Ctrl+C); tests call Start and
// Stop. It uses .NET's own WebSockets: WebSocketSharp's server hands a message that arrives while
// its session opens to Delegate.BeginInvoke, which .NET does not support, and drops the client.
using System;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

public static class EchoServer
{
    public static HttpListener Start()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:4862/aabba/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening) _ = Echo(await listener.GetContextAsync());
        });
        return listener;
    }

    static async Task Echo(HttpListenerContext context)
    {
        var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        var buffer = new byte[4096];
        while (true)
        {
            var got = await socket.ReceiveAsync(buffer, CancellationToken.None);
            if (got.MessageType == WebSocketMessageType.Close)
            {
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                break;
            }
            await socket.SendAsync(new ArraySegment<byte>(buffer, 0, got.Count), got.MessageType, got.EndOfMessage, CancellationToken.None);
        }
    }

    public static void Main()
    {
        Start();
        Console.WriteLine("Echo server at ws://localhost:4862/aabba (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }
}
