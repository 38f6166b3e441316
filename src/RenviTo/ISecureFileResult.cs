/*
 * The answer to securing a file: the document's DocId and DocKey, read-only BSTRs with DispIds 1
 * and 2.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("88E436BC-12A2-4128-8546-0D431E93B2D9")]
    [TypeIdentifier]
    public interface ISecureFileResult
    {
        [DispId(1)]
        string DocId
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(2)]
        string DocKey
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
