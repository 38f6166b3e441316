/*
 * A read-only COM view of a document's metadata: DocId, docName, MimeType, ServerUrl and Tenant,
 * each a BSTR. DocId and docName carry DispIds 1 and 2 as in IDocDetails, yet the two interfaces
 * are distinct types with their own Guids, so code holding one cannot assume the other.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("6805D51F-6126-4F31-88AC-1E84AACD1303")]
    [TypeIdentifier]
    public interface IDocMetadata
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
        string MimeType
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(4)]
        string ServerUrl
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(5)]
        string Tenant
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
