/*
 * Tagging option bits matched by scope and name; each member except None is a distinct power of
 * two, so values combine, e.g. 2 | 4 = 6.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [TypeIdentifier("328e8332-5d51-4552-980e-d86024d96ccd", "RenviTo.TagOptions")]
    public enum TagOptions
    {
        TagOptions_None = 0,
        TagOptions_DoNotCreateTempFiles = 1,
        TagOptions_SkipMetadataTags = 2,
        TagOptions_SkipClassificationTag = 4,
        TagOptions_DoNotAllowReclassification = 8,
        TagOptions_ThrowIfUnableToApplyVisual = 16,
        TagOptions_RemoveAlrelixFileId = 32,
        TagOptions_UseOfficeCustomPropertiesForTags = 64
    }
}
