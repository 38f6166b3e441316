using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace GarbeRo
{
    /// <summary>
    /// An IStream read as a forward-only .NET stream. FullStreamOnIStream adds seeking.
    /// </summary>
    public class InputStreamOnIStream : Stream
    {
        protected readonly IStream stream;

        public InputStreamOnIStream(IStream stream)
        {
            this.stream = stream;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// IStream.Read fills from the start of its buffer, so a read at an offset goes through a
        /// buffer of its own. Returns 0 at the end of the stream.
        /// </summary>
        public override unsafe int Read(byte[] buffer, int offset, int count)
        {
            byte[] target = offset == 0 ? buffer : new byte[count];
            int read = 0;
            stream.Read(target, count, (IntPtr)(&read));
            if (target != buffer)
            {
                Array.Copy(target, 0, buffer, offset, read);
            }
            return read;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        {
        }
    }
}
