// Stand-in for the Alrelix SDK, which can't be had here: the context, read from conf.json.
namespace RenviTo
{
    public class AlrelixSdkContext : IAlrelixSdkContext
    {
        /// <summary>
        /// Written into each secured file's metadata; nothing connects to it.
        /// </summary>
        public string ServerUrl { get; set; }

        public string Tenant { get; set; }

        /// <summary>
        /// The folder, relative to the working directory, that holds the policy server's records.
        /// </summary>
        public string StorePath { get; set; }

        public ConfEntry[] Policies { get; set; }

        public ConfEntry[] ClassificationTags { get; set; }
    }
}
