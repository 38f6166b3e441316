using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace GarbeRo
{
    /// <summary>
    /// An IStream as a seekable .NET stream: InputStreamOnIStream with Seek, Position and Length.
    /// </summary>
    public class FullStreamOnIStream : InputStreamOnIStream
    {
        public FullStreamOnIStream(IStream stream) : base(stream)
        {
        }

        public override bool CanSeek => true;

        public override long Length
        {
            get
            {
                stream.Stat(out STATSTG stat, 1);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            get => Seek(0, SeekOrigin.Current);
            set => Seek(value, SeekOrigin.Begin);
        }

        /// <summary>
        /// SeekOrigin's values are IStream's STREAM_SEEK_SET, CUR and END.
        /// </summary>
        public override unsafe long Seek(long offset, SeekOrigin origin)
        {
            long position = 0;
            stream.Seek(offset, (int)origin, (IntPtr)(&position));
            return position;
        }
    }
}
