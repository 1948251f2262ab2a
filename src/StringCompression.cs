/*
 * Gzip-compresses data behind a 4-byte prefix holding the uncompressed size, written in
 * BitConverter's machine byte order. Compress returns the raw prefixed bytes, and CompressString
 * returns the same layout for UTF-8 text encoded as Base64. DecompressString reverses
 * CompressString.
 */
using System;
using System.IO;
using System.Text;
using Unity.IO.Compression;

public static class StringCompression
{
    /// <summary>
    /// Compresses the byte buffer.
    /// </summary>
    /// <param name="buffer">The data.</param>
    public static byte[] Compress(byte[] buffer)
    {
        MemoryStream ms = new MemoryStream();
        // leaveOpen is true so the MemoryStream survives disposal; disposing the gzip stream
        // flushes its footer before the bytes are read back.
        using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
        {
            zip.Write(buffer, 0, buffer.Length);
        }
        
        ms.Position = 0;
        byte[] compressed = new byte[ms.Length];
        ms.Read(compressed, 0, compressed.Length);

        byte[] gzBuffer = new byte[compressed.Length + 4];
        Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
        // The prefix fills the first 4 bytes; for a 3-byte input they hold 3.
        Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
        return gzBuffer;
    }

    /// <summary>
    /// Compresses the string.
    /// </summary>
    /// <param name="text">The text.</param>
    public static string CompressString(string text)
    {
        byte[] buffer = Encoding.UTF8.GetBytes(text);
        var memoryStream = new MemoryStream();
        using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
        {
            gZipStream.Write(buffer, 0, buffer.Length);
        }

        memoryStream.Position = 0;

        var compressedData = new byte[memoryStream.Length];
        memoryStream.Read(compressedData, 0, compressedData.Length);

        var gZipBuffer = new byte[compressedData.Length + 4];
        Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
        Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
        return Convert.ToBase64String(gZipBuffer);
    }

    /// <summary>
    /// Decompresses the string.
    /// </summary>
    /// <param name="compressedText">The compressed text.</param>
    public static string DecompressString(string compressedText)
    {
        byte[] gZipBuffer = Convert.FromBase64String(compressedText);
        using (var memoryStream = new MemoryStream())
        {
            // The prefix sizes the output buffer, so an empty original yields a zero-length buffer
            // and an empty string.
            int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
            memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

            var buffer = new byte[dataLength];

            memoryStream.Position = 0;
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
            {
                int offset = 0;
                int read;
                // Gzip may return fewer bytes than requested, so reading repeats until the buffer
                // is full or the stream ends.
                while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                {
                    offset += read;
                }
            }

            return Encoding.UTF8.GetString(buffer);
        }
    }
}
