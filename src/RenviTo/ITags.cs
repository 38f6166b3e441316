/*
 * Declares a COM holder pairing a metadata string map with a classification tag, the same two
 * inputs IAlrelixSdk.CreateTags takes. Both are read-write properties marshalled as interface
 * pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("07C030CE-4297-4DAE-AA17-D4BAAAC2842A")]
    [TypeIdentifier]
    public interface ITags
    {
        /// <summary>
        /// Getter and setter carry the property's DispId, as COM property accessors share one.
        /// </summary>
        [DispId(1)]
        IStringMap MetadataTags
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [DispId(1)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(2)]
        IClassificationTag ClassificationTag
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [DispId(2)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }
    }
}
