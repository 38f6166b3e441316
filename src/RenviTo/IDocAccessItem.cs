/*
 * A read-only COM view of one access entry: the resource's type and name, and its policy and
 * sharing policy ids as BSTRs. Its DispIds 2 to 5 are those of the same four properties in
 * IChangeAccessItem.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("F49D5FDC-C251-40E4-95A6-498456957E7F")]
    [TypeIdentifier]
    public interface IDocAccessItem
    {
        [DispId(2)]
        ResourceType ResourceType
        {
            [DispId(2)]
            get;
        }

        [DispId(3)]
        string ResourceName
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(4)]
        string PolicyId
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(5)]
        string SharingPolicyId
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
