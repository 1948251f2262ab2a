// Stand-in for Unity.IO.Compression: GZipStream, handing on to System.IO.Compression.GZipStream.
using System.IO;

namespace Unity.IO.Compression
{
    public partial class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, ToSystem(mode))
        {
        }

        public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen)
            : base(stream, ToSystem(mode), leaveOpen)
        {
        }

        private static System.IO.Compression.CompressionMode ToSystem(CompressionMode mode)
        {
            return mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress;
        }
    }
}
