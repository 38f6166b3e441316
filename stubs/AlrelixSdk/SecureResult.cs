// Stand-in for the Alrelix SDK, which can't be had here: what securing a file or a stream answers.
namespace RenviTo
{
    public class SecureResult : ISecureFileResult, ISecureStreamResult
    {
        public string DocId { get; set; }

        public string DocKey { get; set; }

        public object SecureStream { get; set; }
    }
}
