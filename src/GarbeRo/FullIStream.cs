using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace GarbeRo
{
    /// <summary>
    /// A seekable .NET stream seen as an IStream: InputIStream with writing, seeking and Stat.
    /// </summary>
    public class FullIStream : InputIStream
    {
        public FullIStream(Stream stream) : base(stream)
        {
        }

        public override void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        /// <summary>
        /// dwOrigin is STREAM_SEEK_SET, CUR or END, which are the values of SeekOrigin.
        /// </summary>
        public override void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public override void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // 2 is STGTY_STREAM.
            pstatstg = new STATSTG { type = 2, cbSize = stream.Length };
        }
    }
}
