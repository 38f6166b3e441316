/*
 * A COM map from BSTR keys to values. Set stores a value under a key, Get returns it, and Count
 * and GetKeys report what is held.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("70D83DE8-89A3-4041-A902-8E17E5803873")]
    [TypeIdentifier]
    public interface IMap
    {
        /// <summary>
        /// UnmanagedType.Struct makes the values VARIANTs in both directions.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In] [MarshalAs(UnmanagedType.BStr)] string key);
        [DispId(2)]
        void Set([In] [MarshalAs(UnmanagedType.BStr)] string key, [In] [MarshalAs(UnmanagedType.Struct)] object value);
        [DispId(3)]
        int Count
        {
            [DispId(3)]
            get;
        }

        [DispId(4)]
        Array GetKeys();
    }
}
