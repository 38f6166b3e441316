/*
 * Presents a .NET Stream to COM callers as an IStream that can only be read. Write, Seek and Stat
 * are virtual and throw NotSupportedException, so a subclass over the same protected stream can
 * supply them. The other IStream members are not virtual and always throw. Read fills the caller's
 * buffer in a loop and reports the count through an optional pointer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace GarbeRo
{
    /// <summary>
    /// A readable .NET stream seen as an IStream that can only be read forward. FullIStream adds
    /// writing, seeking and Stat.
    /// </summary>
    public class InputIStream : IStream
    {
        protected readonly Stream stream;

        public InputIStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Fills pv as far as the stream goes, so fewer than cb bytes mean its end.
        /// </summary>
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int total = 0;
            int read;
            // Stream.Read may return fewer bytes than asked, so the loop repeats until cb is
            // reached or a read returns 0. With cb = 10, reads of 4 and 6 give 10, and reads of 4
            // and 0 give 4. A cb of 0 or less reads nothing.
            while (total < cb && (read = stream.Read(pv, total, cb - total)) > 0)
            {
                total += read;
            }
            // IntPtr.Zero means the caller wants no count; otherwise a 32-bit value is written
            // there.
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, total);
            }
        }

        public virtual void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            throw new NotSupportedException();
        }

        public virtual void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            throw new NotSupportedException();
        }

        public virtual void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            throw new NotSupportedException();
        }

        public void SetSize(long libNewSize)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotSupportedException();
        }

        public void Commit(int grfCommitFlags)
        {
            throw new NotSupportedException();
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }
    }
}
