// Stand-in for the Alrelix SDK, which can't be had here: a document's record on the policy server,
// whose metadata part is also carried in the secured file.
using System.Collections.Generic;

namespace RenviTo
{
    public class DocRecord : IDocDetails, IDocMetadata
    {
        public string DocId { get; set; }

        public string docName { get; set; }

        public string MimeType { get; set; }

        public string ServerUrl { get; set; }

        public string Tenant { get; set; }

        public string clientDocId { get; set; }

        public string mappingTag { get; set; }

        /// <summary>
        /// The AES key in lowercase hex.
        /// </summary>
        public string Key { get; set; }

        public string Owner { get; set; }

        public List<AccessItem> Access { get; set; } = new List<AccessItem>();
    }
}
