/*
 * Each test starts the example host at a scene through TestHost, types commands into it and checks
 * what it printed, the files it wrote or the state of its components. WAV cleanup tests build RIFF
 * input with Wav and compare the result byte for byte against clean, the same fmt and data chunks
 * with nothing else.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    [Fact]
    public void WebSocketTestHearsItsEchoAndGoesOnWithoutServer()
    {
        var server = EchoServer.Start();
        try
        {
            using var t = new TestHost("WebSocketTest");
            // The echo arrives asynchronously, so SpinUntil polls the growing output for up to
            // five seconds.
            t.Run("wait 0.1");
            Assert.True(SpinWait.SpinUntil(() => t.Output.Contains("Laputa says: BALUS"), 5000), t.Output);
        }
        finally
        {
            server.Stop();
        }
        // With the server stopped, the refusal must be printed and a later "> wait" must follow
        // it, showing the host went on taking commands.
        using var alone = new TestHost("WebSocketTest");
        string said = alone.Run("wait 0.1", "wait 0.1");
        int refused = said.IndexOf("Connection refused");
        Assert.True(refused > 0 && said.LastIndexOf("> wait") > refused);
    }

    /// <summary>
    /// fmt holds 16 bytes valued 1 to 16 and data holds four bytes.
    /// </summary>
    static readonly byte[] fmt = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray(), data = { 9, 8, 7, 6 };

    /// <summary>A RIFF WAVE file of these chunks, each padded to an even size.</summary>
    static byte[] Wav(params (string id, byte[] bytes)[] chunks)
    {
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        w.Write(Encoding.ASCII.GetBytes("WAVE"));
        foreach (var (id, bytes) in chunks)
        {
            w.Write(Encoding.ASCII.GetBytes(id));
            w.Write(bytes.Length);
            w.Write(bytes);
            // The size field keeps the odd length; only the stream gets the zero pad byte.
            if (bytes.Length % 2 == 1) w.Write((byte)0);
        }
        // The RIFF size counts the body, "WAVE" included; for clean that is 4 + (8+16) + (8+4) =
        // 40.
        return Encoding.ASCII.GetBytes("RIFF").Concat(BitConverter.GetBytes((int)body.Length)).Concat(body.ToArray()).ToArray();
    }

    static readonly byte[] clean = Wav(("fmt ", fmt), ("data", data));

    [Fact]
    public void ProcessClearCopiesTheFolderWithCleanWavs()
    {
        string dir = Path.Combine(Path.GetTempPath(), "wavs-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        // An uppercase extension in a subfolder, plus a LIST chunk that must be stripped.
        File.WriteAllBytes(Path.Combine(dir, "sub", "a.WAV"), Wav(("fmt ", fmt), ("LIST", new byte[6]), ("data", data)));
        File.WriteAllText(Path.Combine(dir, "b.txt"), "text");
        using var t = new TestHost("Tools");
        t.Run("set AudioNeedlessInfoClear path " + dir, "menu AudioNeedlessInfoClear ProcessClear");
        // Output goes to a sibling folder named dir + "_clear", keeping subfolders; the text file
        // is copied unchanged.
        Assert.Equal(clean, File.ReadAllBytes(Path.Combine(dir + "_clear", "sub", "a.WAV")));
        Assert.Equal("text", File.ReadAllText(Path.Combine(dir + "_clear", "b.txt")));
    }

    [Fact]
    public void GetValidDataDropsOddChunksAndCutsALongFmt()
    {
        // An 18-byte fmt must come out as its first 16 bytes, and JUNK, LIST and id3 chunks must
        // be dropped, odd-sized padded ones included.
        var file = Wav(("JUNK", new byte[5]), ("fmt ", fmt.Concat(new byte[] { 0, 0 }).ToArray()), ("LIST", new byte[7]), ("data", data), ("id3 ", new byte[4]));
        Assert.Equal(clean, new GameObject("clear").AddComponent<AudioNeedlessInfoClear>().GetValidData(file));
    }

    [Fact]
    public void CombineAnimationTestMergesItsWords()
    {
        using var t = new TestHost("Tools");
        string shown = t.Run("menu CombineAnimation Test", "wait 1", "show");
        Assert.Contains("CombineMaster(Clone) (-100, 0) text \"林\"", shown);
        Assert.Contains("CombineElement(Clone) (-100, 0) text \"木\"", shown);
        Assert.DoesNotContain("[show] Text", shown);
    }

    [Fact]
    public void AudioClipPlayerPlaysStretchesBetweenItsPoints()
    {
        using var t = new TestHost("Tools");
        var source = TestHost.Find<AudioClipPlayer>().audioSource;
        t.Run("wait 0.1");
        Assert.Equal(1, source.playCount);
        t.Run("wait 25");
        Assert.True(source.playCount >= 3);
        t.Run("menu AudioClipPlayer RandomPlay");
        var points = new[] { 0, 2, 4.5f, 6 };
        double length = source.scheduledEndTime - AudioSettings.dspTime;
        Assert.Contains(source.time, points);
        // The stretch end, taken modulo 8 and rounded to three places, must also land on a point.
        Assert.Contains((float)Math.Round((source.time + length) % 8, 3), points);
        Assert.InRange(length, 1, 6.5);
    }

    [Fact]
    public void AudioClipPlayerRefusesPointsOutOfOrderOrPastTheEnd()
    {
        // Each case pairs bad clipPoints with the exception text expected in the output.
        foreach (var (points, error) in new[] { (new[] { 4f, 2f }, "clipPoints[i-1]>clipPoints[i]"), (new[] { 9f }, "clipPoints[i]>=audioSource.clip.length") })
        {
            using var t = new TestHost("Tools");
            var player = TestHost.Find<AudioClipPlayer>();
            player.clipPoints = points;
            Assert.Contains("Exception: System.Exception: " + error, t.Run("wait 1"));
            // A rejected setup must never start playback.
            Assert.Equal(0, player.audioSource.playCount);
        }
    }
}
