using System.Runtime.InteropServices;

namespace RenviTo
{
    /// <summary>
    /// The coclass interface: "new AlrelixSdk()" creates the class named by CoClass.
    /// </summary>
    [ComImport]
    [Guid("E00D7012-C6C9-4475-A165-B2D7F6A063DF")]
    [CoClass(typeof(AlrelixSdkClass))]
    [TypeIdentifier]
    public interface AlrelixSdk : IAlrelixSdk
    {
    }
}
