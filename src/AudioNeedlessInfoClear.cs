/*
 * Copies a directory tree to a sibling path ending in "_clear", mirroring subdirectories
 * recursively. Each .wav file is rewritten to keep only the 12-byte header, a format chunk cut to
 * 16 bytes and one further chunk, and every other file is copied unchanged. The header's size
 * field is then recomputed for the shortened file.
 */
using UnityEngine;
using System.IO;
using System;

public class AudioNeedlessInfoClear : MonoBehaviour
{

    public string path;

    /// <summary>
    /// Exposed as an inspector context menu so the conversion can be run from the editor on the
    /// configured path.
    /// </summary>
    [ContextMenu("ProcessClear")]
    void ProcessClear()
    {
        ProcessPath(path, path + "_clear");
    }

    public void ProcessPath(string from, string newPath)
    {
        DirectoryInfo dir = new DirectoryInfo(from);
        DirectoryInfo newDir = new DirectoryInfo(newPath);

        ProcessPath(dir, newDir);
    }

    public void ProcessPath(DirectoryInfo from, DirectoryInfo newPath)
    {
        if (!newPath.Exists)
        {
            newPath.Create();
        }

        foreach (var f in from.GetFiles())
        {
            ProcessFile(f.FullName, Path.Combine(newPath.FullName, f.Name));
        }

        foreach (var d in from.GetDirectories())
        {
            ProcessPath(d, new DirectoryInfo(Path.Combine(newPath.FullName, d.Name)));
        }
    }

    public void ProcessFile(string from, string newPath)
    {
        print(newPath);
        if (Path.GetExtension(from).ToLower() == ".wav")
        {
            File.WriteAllBytes(newPath, GetValidData(File.ReadAllBytes(from)));
        }
        else
        {
            File.Copy(from, newPath, true);
        }
    }

    /// <summary>
    /// Skips chunks until the target id, adding one pad byte after odd sizes, so a size of 7 skips
    /// 8 bytes; if the id never appears, reading past the end throws. The written size is clamped
    /// to maxSize, so an 18-byte chunk with maxSize 16 is written as 16 bytes.
    /// </summary>
    public void GetChunkData(BinaryReader reader, BinaryWriter writer, int targetChunkId, int maxSize = int.MaxValue)
    {
        var chunkId = reader.ReadInt32();
        var chunkSize = reader.ReadInt32();

        while (chunkId != targetChunkId)
        {
            reader.BaseStream.Position += chunkSize + (chunkSize & 1);
            chunkId = reader.ReadInt32();
            chunkSize = reader.ReadInt32();
        }
        var data = reader.ReadBytes(chunkSize);
        chunkSize = chunkSize > maxSize ? maxSize : chunkSize;
        writer.Write(chunkId);
        writer.Write(chunkSize);
        writer.Write(data, 0, Math.Min(chunkSize, data.Length));
    }

    public byte[] GetValidData(byte[] fileData)
    {
        using (var fileDataStream = new MemoryStream(fileData))
        using (var reader = new BinaryReader(fileDataStream))
        using (var writerStream = new MemoryStream())
        using (var writer = new BinaryWriter(writerStream))
        {
            writer.Write(reader.ReadBytes(12));//head
            //FMT 
            GetChunkData(reader, writer, 0x20746D66, 16);
            GetChunkData(reader, writer, 0x61746164);
            // Overwrites the header's size field with the total minus 8: 12 + (8+16) + (8+1000) =
            // 1044 bytes gives 1036.
            var length = (int)writerStream.Position;
            writerStream.Position = 4;
            writer.Write(length - 8);
            writerStream.Position = length;

            return writerStream.ToArray();
        }
    }
}
