/*
 * A read-only classification tag of an id and a name, both BSTRs.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("928C4B83-2122-4ADD-ACB4-F3380F613FA6")]
    [TypeIdentifier]
    public interface IClassificationTag
    {
        [DispId(1)]
        string TagId
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(2)]
        string TagName
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The new keyword hides object.ToString for calls made through this interface, which reach
        /// the COM member with DispId 10001.
        /// </summary>
        [DispId(10001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string ToString();
    }
}
