/*
 * Reads and writes the tags of files named by path through COM: metadata as an IStringMap, one
 * classification as an IClassificationTag, or both as ITags. Gets take one path, while the puts
 * and RemoveTagsFromFile take a source and a target path. Every call takes TagOptions. The two
 * single puts answer with an enum, and the combined put and the remover answer with an
 * ITagsResult.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    /// <summary>
    /// Every put reads the source path and writes the tagged copy to the target path.
    /// </summary>
    [ComImport]
    [Guid("29D0BD8D-5AE3-445A-B1BE-3360C42ED887")]
    [TypeIdentifier]
    public interface IClassificator
    {
        [DispId(1)]
        MetadataTagsResult PutMetadataTagsForFile([In] [MarshalAs(UnmanagedType.BStr)] string sourcePath, [In] [MarshalAs(UnmanagedType.BStr)] string targetPath, [In] [MarshalAs(UnmanagedType.Interface)] IStringMap metadataTags, [In] TagOptions options);
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IStringMap GetMetadataTagsForFile([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] TagOptions options);
        /// <summary>
        /// Returns an untyped System.Array, so the element type is not stated here and callers cast
        /// each element.
        /// </summary>
        [DispId(3)]
        Array GetClassificationTags();
        [DispId(4)]
        ClassificationTagResult PutClassificationTagForFile([In] [MarshalAs(UnmanagedType.BStr)] string sourcePath, [In] [MarshalAs(UnmanagedType.BStr)] string targetPath, [In] [MarshalAs(UnmanagedType.Interface)] IClassificationTag classificationTag, [In] TagOptions options);
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IClassificationTag GetClassificationTagForFile([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] TagOptions options);
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITagsResult PutTagsForFile([In] [MarshalAs(UnmanagedType.BStr)] string sourcePath, [In] [MarshalAs(UnmanagedType.BStr)] string targetPath, [In] [MarshalAs(UnmanagedType.Interface)] ITags tags, [In] TagOptions options);
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITags GetTagsForFile([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] TagOptions options);
        /// <summary>
        /// Takes source and target paths like the puts, but no tags.
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITagsResult RemoveTagsFromFile([In] [MarshalAs(UnmanagedType.BStr)] string sourcePath, [In] [MarshalAs(UnmanagedType.BStr)] string targetPath, [In] TagOptions options);
    }
}
