/*
 * An opaque COM object with no members to call, identified only by its Guid.
 */
using System.Runtime.InteropServices;

namespace RenviTo
{
    [ComImport]
    [Guid("6F03A513-62A1-4E44-A355-DF9E83CC99FE")]
    [TypeIdentifier]
    public interface IAlrelixSdkContext
    {
    }
}
