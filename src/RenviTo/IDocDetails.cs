/*
 * A read-only COM view of a document's DocId, docName, clientDocId and mappingTag, each a BSTR
 * from a getter-only property with DispIds 1 to 4 in order. That order fixes the COM slots, so the
 * members must not be reordered.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("208A2DE4-189E-4C5A-B644-EFC15E86DA88")]
    [TypeIdentifier]
    public interface IDocDetails
    {
        [DispId(1)]
        string DocId
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(2)]
        string docName
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3)]
        string clientDocId
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(4)]
        string mappingTag
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
