// Stand-in for the Alrelix SDK, which can't be had here: the classificator. A file's tags travel
// in a trailer after its own bytes, an HTML comment holding them as JSON, so any file can be
// tagged.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace RenviTo
{
    public class Classificator : IClassificator
    {
        private const string TrailerStart = "\n<!--alrelix-tags:";
        private const string TrailerEnd = "-->";

        private readonly AlrelixSdkContext context;

        public Classificator(AlrelixSdkContext context)
        {
            this.context = context;
        }

        public MetadataTagsResult PutMetadataTagsForFile(string sourcePath, string targetPath, IStringMap metadataTags, TagOptions options)
        {
            Tags tags = Read(sourcePath, out byte[] content);
            MetadataTagsResult result = SetMetadata(tags, metadataTags);
            if (result == MetadataTagsResult.MetadataTagsResult_Success)
            {
                Write(targetPath, content, tags);
            }
            return result;
        }

        public IStringMap GetMetadataTagsForFile(string path, TagOptions options)
        {
            return Read(path, out _).Metadata;
        }

        public Array GetClassificationTags()
        {
            return context.ClassificationTags;
        }

        public ClassificationTagResult PutClassificationTagForFile(string sourcePath, string targetPath, IClassificationTag classificationTag, TagOptions options)
        {
            Tags tags = Read(sourcePath, out byte[] content);
            ClassificationTagResult result = SetClassification(tags, classificationTag);
            Write(targetPath, content, tags);
            return result;
        }

        public IClassificationTag GetClassificationTagForFile(string path, TagOptions options)
        {
            return Read(path, out _).Classification;
        }

        public ITagsResult PutTagsForFile(string sourcePath, string targetPath, ITags newTags, TagOptions options)
        {
            Tags tags = Read(sourcePath, out byte[] content);
            tags.MetadataTagsResult = SetMetadata(tags, newTags.MetadataTags);
            tags.ClassificationTagResult = SetClassification(tags, newTags.ClassificationTag);
            Write(targetPath, content, tags);
            return tags;
        }

        public ITags GetTagsForFile(string path, TagOptions options)
        {
            return Read(path, out _);
        }

        /// <summary>
        /// Writes the source's bytes without the trailer; the result carries the file id the source
        /// had.
        /// </summary>
        public ITagsResult RemoveTagsFromFile(string sourcePath, string targetPath, TagOptions options)
        {
            Tags tags = Read(sourcePath, out byte[] content);
            File.WriteAllBytes(targetPath, content);
            return tags;
        }

        /// <summary>
        /// An empty map tags nothing.
        /// </summary>
        private static MetadataTagsResult SetMetadata(Tags tags, IStringMap metadataTags)
        {
            if (metadataTags.GetKeys().Length == 0)
            {
                return MetadataTagsResult.MetadataTagsResult_NotTagged;
            }
            tags.Metadata = (StringMap)metadataTags;
            return MetadataTagsResult.MetadataTagsResult_Success;
        }

        private static ClassificationTagResult SetClassification(Tags tags, IClassificationTag classificationTag)
        {
            string oldId = tags.Classification.Id;
            tags.Classification = (ConfEntry)classificationTag;
            if (oldId == "")
            {
                return ClassificationTagResult.ClassificationTagResult_NewTag;
            }
            return oldId == classificationTag.TagId ? ClassificationTagResult.ClassificationTagResult_AlreadyTagged : ClassificationTagResult.ClassificationTagResult_UpdatedTag;
        }

        /// <summary>
        /// The file's tags, empty for an untagged file, and its bytes without them. The trailer is
        /// ASCII, since the JSON escapes everything else, so Latin-1 keeps byte offsets.
        /// </summary>
        private static Tags Read(string path, out byte[] content)
        {
            content = File.ReadAllBytes(path);
            string text = Encoding.Latin1.GetString(content);
            int start = text.LastIndexOf(TrailerStart, StringComparison.Ordinal);
            if (start < 0 || !text.EndsWith(TrailerEnd, StringComparison.Ordinal))
            {
                return new Tags();
            }
            string json = text.Substring(start + TrailerStart.Length, text.Length - start - TrailerStart.Length - TrailerEnd.Length);
            content = content.Take(start).ToArray();
            return JsonSerializer.Deserialize<Tags>(json, JsonSerializerOptions.Web);
        }

        /// <summary>
        /// A file id is made the first time a file is tagged and kept afterwards.
        /// </summary>
        private static void Write(string path, byte[] content, Tags tags)
        {
            if (tags.FileId == "")
            {
                tags.FileId = Guid.NewGuid().ToString();
            }
            byte[] trailer = Encoding.ASCII.GetBytes(TrailerStart + JsonSerializer.Serialize(tags, JsonSerializerOptions.Web) + TrailerEnd);
            File.WriteAllBytes(path, content.Concat(trailer).ToArray());
        }
    }
}
