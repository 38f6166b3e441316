using System.Runtime.InteropServices;

namespace RenviTo
{
    /// <summary>
    /// Grant_Access is 0, so a new change item is a grant until it is told otherwise.
    /// </summary>
    [TypeIdentifier("328e8332-5d51-4552-980e-d86024d96ccd", "RenviTo.ChangeAccessActionType")]
    public enum ChangeAccessActionType
    {
        Grant_Access,
        Revoke_Access
    }
}
