// Stand-in for Unity.IO.Compression (a port of System.IO.Compression for Unity): CompressionMode.
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1
    }
}
