/*
 * The result of putting a classification tag. NotTagged through AlreadyTagged are 0 to 3 in
 * declaration order, and those numbers are what COM passes.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [TypeIdentifier("328e8332-5d51-4552-980e-d86024d96ccd", "RenviTo.ClassificationTagResult")]
    public enum ClassificationTagResult
    {
        ClassificationTagResult_NotTagged,
        ClassificationTagResult_NewTag,
        ClassificationTagResult_UpdatedTag,
        ClassificationTagResult_AlreadyTagged
    }
}
