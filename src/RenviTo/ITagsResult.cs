/*
 * Declares a COM result object that reports the metadata tag outcome and the classification tag
 * outcome separately, along with a file identifier.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("08FF8F98-3EB2-41B7-9444-131A3391CA0A")]
    [TypeIdentifier]
    public interface ITagsResult
    {
        [DispId(1)]
        MetadataTagsResult MetadataTagsResult
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: In]
            set;
        }

        [DispId(2)]
        ClassificationTagResult ClassificationTagResult
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }

        /// <summary>
        /// FileId is marshalled as a BSTR, while the two enum properties use default marshalling.
        /// </summary>
        [DispId(3)]
        string FileId
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
