/*
 * Declares a COM factory interface that hands out the SDK's objects as interface pointers. It is
 * matched to the COM type by GUID through type equivalence rather than by assembly. A context is
 * built from a configuration file path and must exist before CreateSecurer or CreateClassificator,
 * which both take it. The other factories take no arguments, apart from CreateTags.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("E00D7012-C6C9-4475-A165-B2D7F6A063DF")]
    [TypeIdentifier]
    public interface IAlrelixSdk
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAlrelixSdkContext CreateContextFromFile([In] [MarshalAs(UnmanagedType.BStr)] string confFilePath);
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISecurer CreateSecurer([In] [MarshalAs(UnmanagedType.Interface)] IAlrelixSdkContext context);
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAccessList CreateAccessList();
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IStringMap CreateStringMap();
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IClassificator CreateClassificator([In] [MarshalAs(UnmanagedType.Interface)] IAlrelixSdkContext context);
        /// <summary>
        /// Packs a metadata string map and a classification tag into one ITags object, which
        /// exposes both again as settable properties.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITags CreateTags([In] [MarshalAs(UnmanagedType.Interface)] IStringMap MetadataTags, [In] [MarshalAs(UnmanagedType.Interface)] IClassificationTag ClassificationTag);
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMap CreateMap();
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IChangeAccessItem CreateChangeAccessItem();
    }
}
