// Stand-in for the Alrelix SDK, which can't be had here: a file's tags, as kept in its trailer, and
// the result of tagging it.
using System.Text.Json.Serialization;

namespace RenviTo
{
    public class Tags : ITags, ITagsResult
    {
        public StringMap Metadata { get; set; } = new StringMap();

        public ConfEntry Classification { get; set; } = new ConfEntry();

        public string FileId { get; set; } = "";

        [JsonIgnore]
        public MetadataTagsResult MetadataTagsResult { get; set; }

        [JsonIgnore]
        public ClassificationTagResult ClassificationTagResult { get; set; }

        IStringMap ITags.MetadataTags
        {
            get => Metadata;
            set => Metadata = (StringMap)value;
        }

        IClassificationTag ITags.ClassificationTag
        {
            get => Classification;
            set => Classification = (ConfEntry)value;
        }
    }
}
