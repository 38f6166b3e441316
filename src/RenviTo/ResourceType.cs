/*
 * Resource kinds matched by scope and name; numbering starts at 1, so User is 1, Anonymous 4, and
 * 0 names no member.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [TypeIdentifier("328e8332-5d51-4552-980e-d86024d96ccd", "RenviTo.ResourceType")]
    public enum ResourceType
    {
        ResourceType_User = 1,
        ResourceType_Group,
        ResourceType_Domain,
        ResourceType_Anonymous
    }
}
