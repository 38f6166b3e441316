/*
 * A read-only COM policy of an id and a name, each a BSTR from a getter-only property.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("137E1393-5D57-41CB-9069-58AD37F49DD8")]
    [TypeIdentifier]
    public interface IPolicySet
    {
        [DispId(1)]
        string PolicyId
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(2)]
        string PolicyName
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
