/*
 * One change to a document's access, as a COM interface of five read-write properties with strings
 * as BSTRs. Each accessor repeats its property's DispId. [TypeIdentifier] with the Guid lets the
 * runtime treat this as the same type as any other declaration of that Guid. The member order
 * fixes the COM slots, so it must stay as it is.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("DC1BB107-D4A4-4BBA-85F5-7CC111FBF04E")]
    [TypeIdentifier]
    public interface IChangeAccessItem
    {
        /// <summary>
        /// Holds a ChangeAccessActionType number, where 0 is Grant_Access.
        /// </summary>
        [DispId(1)]
        ChangeAccessActionType Action
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: In]
            set;
        }

        [DispId(2)]
        ResourceType ResourceType
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }

        [DispId(3)]
        string ResourceName
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(4)]
        string PolicyId
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(4)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(5)]
        string SharingPolicyId
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(5)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
