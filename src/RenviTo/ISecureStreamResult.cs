using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("3089C34D-6C8C-4FE9-9372-E2B11FF64153")]
    [TypeIdentifier]
    public interface ISecureStreamResult
    {
        /// <summary>
        /// An IStream, handed over as an untyped interface.
        /// </summary>
        [DispId(3)]
        object SecureStream
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }
    }
}
