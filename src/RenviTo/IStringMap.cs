/*
 * Declares a COM string-to-string map whose keys and values cross as BSTRs; GetKeys returns an
 * untyped Array.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("3AA125ED-80A6-4022-89CE-65841AB66CD7")]
    [TypeIdentifier]
    public interface IStringMap
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Get([In] [MarshalAs(UnmanagedType.BStr)] string key);
        [DispId(2)]
        void Set([In] [MarshalAs(UnmanagedType.BStr)] string key, [In] [MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(4)]
        Array GetKeys();
        /// <summary>
        /// The new modifier hides Object.ToString, so calls through this interface go to this COM
        /// member.
        /// </summary>
        [DispId(10001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string ToString();
    }
}
