/*
 * A COM list of grants, filled by Add calls that each pair a user name with a policy id as BSTRs.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("7B7E01C5-4545-444F-8A5C-1CC3F88083B0")]
    [TypeIdentifier]
    public interface IAccessList
    {
        [DispId(1)]
        void Add([In] [MarshalAs(UnmanagedType.BStr)] string userName, [In] [MarshalAs(UnmanagedType.BStr)] string policyId);
    }
}
