/*
 * The COM surface for securing documents and handling their access. Files go by source and target
 * path, and streams go in and out as IUnknown pointers. Access, owner, mapping tag and details are
 * read or changed by doc id, or by path for the ForFile calls. Answers are BSTRs, untyped
 * System.Array values or result interfaces. Declaration order fixes the COM slots behind DispIds 1
 * to 18, so the members must not be reordered.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    /// <summary>
    /// Streams travel as untyped interfaces and are IStream objects on both sides.
    /// </summary>
    [ComImport]
    [Guid("A7669779-11F4-4E28-8EA8-DAE3B288BF7A")]
    [TypeIdentifier]
    public interface ISecurer
    {
        [DispId(1)]
        Array GetPolicies();
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISecureFileResult SecureFile([In] [MarshalAs(UnmanagedType.BStr)] string sourcePath, [In] [MarshalAs(UnmanagedType.BStr)] string targetPath, [In] [MarshalAs(UnmanagedType.BStr)] string clientDocId, [In] [MarshalAs(UnmanagedType.BStr)] string mappingTag);
        /// <summary>
        /// Here mappingTag comes before clientDocId, the reverse of SecureFile, so arguments must
        /// not be copied positionally from one call to the other.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISecureStreamResult SecureInputStream([In] [MarshalAs(UnmanagedType.IUnknown)] object inputStream, [In] [MarshalAs(UnmanagedType.BStr)] string docName, [In] [MarshalAs(UnmanagedType.BStr)] string mappingTag, [In] [MarshalAs(UnmanagedType.BStr)] string clientDocId);
        [DispId(4)]
        void UnsecureFile([In] [MarshalAs(UnmanagedType.BStr)] string sourcePath, [In] [MarshalAs(UnmanagedType.BStr)] string targetPath, [In] [MarshalAs(UnmanagedType.BStr)] string userName);
        /// <summary>
        /// Returns an untyped IUnknown. Per the interface's note it is an IStream, and it must be
        /// cast before use.
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object UnsecureInputStream([In] [MarshalAs(UnmanagedType.IUnknown)] object inputStream, [In] [MarshalAs(UnmanagedType.BStr)] string userName);
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object RandomAccessSecureStream([In] [MarshalAs(UnmanagedType.IUnknown)] object inputStream, [In] [MarshalAs(UnmanagedType.BStr)] string userName);
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDocMetadata GetMetadataForFile([In] [MarshalAs(UnmanagedType.BStr)] string path);
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDocMetadata GetMetadataForStream([In] [MarshalAs(UnmanagedType.IUnknown)] object inputStream);
        /// <summary>
        /// Grants take an IAccessList filled by Add, while the revokes below take plain user names.
        /// </summary>
        [DispId(9)]
        void GrantAccessForFile([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] [MarshalAs(UnmanagedType.Interface)] IAccessList accessList);
        /// <summary>
        /// userNames crosses as a SAFEARRAY of BSTR.
        /// </summary>
        [DispId(10)]
        void RevokeAccessForFile([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] userNames);
        [DispId(11)]
        void RevokeAllAccessForFile([In] [MarshalAs(UnmanagedType.BStr)] string path);
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDocPoliciesForUser([In] [MarshalAs(UnmanagedType.BStr)] string docId, [In] [MarshalAs(UnmanagedType.BStr)] string userName);
        /// <summary>
        /// Like GetPolicies and GetAllAccessForDocId, this returns an untyped System.Array whose
        /// element type callers must know.
        /// </summary>
        [DispId(13)]
        Array GetKeyForDocId([In] [MarshalAs(UnmanagedType.BStr)] string docId);
        /// <summary>
        /// The map holds, for each doc id, an IChangeAccessItem[] applied in order.
        /// </summary>
        [DispId(14)]
        void ChangeAccess([In] [MarshalAs(UnmanagedType.Interface)] IMap accessMap);
        [DispId(15)]
        Array GetAllAccessForDocId([In] [MarshalAs(UnmanagedType.BStr)] string docId);
        [DispId(16)]
        void ChangeOwner([In] [MarshalAs(UnmanagedType.BStr)] string docId, [In] [MarshalAs(UnmanagedType.BStr)] string owner);
        [DispId(17)]
        void UpdateMappingTag([In] [MarshalAs(UnmanagedType.BStr)] string docId, [In] [MarshalAs(UnmanagedType.BStr)] string mappingTag);
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDocDetails GetDocDetailsForDocId([In] [MarshalAs(UnmanagedType.BStr)] string docId);
    }
}
