/*
 * Metadata tagging outcome, matched by scope and name; Success is 0, NotTagged 1.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [TypeIdentifier("328e8332-5d51-4552-980e-d86024d96ccd", "RenviTo.MetadataTagsResult")]
    public enum MetadataTagsResult
    {
        MetadataTagsResult_Success,
        MetadataTagsResult_NotTagged
    }
}
