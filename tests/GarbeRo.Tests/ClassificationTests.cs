/*
 * Checks the classify: commands, which read one file and write a tagged copy under a new name, so
 * each step of a chain starts from the previous step's output. The tag ids public, internal and
 * confidential are the ones get-classification-tags is expected to list. Tests compare the exact
 * printed text, including the map form {key=value, ...} and one line per metadata pair in the
 * order the pairs were given.
 */
using System.IO;
using Xunit;

namespace GarbeRo.Tests
{
    public class ClassificationTests
    {
        [Fact]
        public void GetClassificationTagsListsTheConfiguredTags()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                Assert.Equal("tagId = public, tagName = Public\ntagId = internal, tagName = Internal\ntagId = confidential, tagName = Confidential\n",
                    folder.Run("classify:get-classification-tags").Output);
            }
        }

        [Fact]
        public void PutMetadataTagsThenGetThem()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "text");
                Assert.Equal("Success\n", folder.Run("classify:put-metadata-tags", "a.txt", "b.txt", "owner", "bob", "dept", "legal").Output);
                Assert.Equal("{owner=bob, dept=legal}\nowner: bob\ndept: legal\n", folder.Run("classify:get-metadata-tags", "b.txt").Output);
                // a.txt still prints an empty map, so writing b.txt leaves its input untagged.
                Assert.Equal("{}\n", folder.Run("classify:get-metadata-tags", "a.txt").Output);
            }
        }

        [Fact]
        public void PutClassificationTagAddsThenUpdatesIt()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "text");
                Assert.Equal("Added new classification tag\n", folder.Run("classify:put-classification-tag", "a.txt", "b.txt", "internal").Output);
                Assert.Equal("Classification Tag:\ntagId = internal, tagName = Internal\n", folder.Run("classify:get-classification-tag", "b.txt").Output);
                // b.txt tagged internal and retagged public reports an update; c.txt already
                // tagged public and given public again reports that nothing changed.
                Assert.Equal("File was tagged already, tag was updated\n", folder.Run("classify:put-classification-tag", "b.txt", "c.txt", "public").Output);
                Assert.Equal("File already tagged, tag was not updated\n", folder.Run("classify:put-classification-tag", "c.txt", "d.txt", "public").Output);
            }
        }

        [Fact]
        public void PutTagsThenGetThem()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "text");
                Assert.Equal("Metadata Tags: Success\nClassification Tag: Added new classification tag\n",
                    folder.Run("classify:put-tags", "a.txt", "b.txt", "confidential", "owner", "bob").Output);
                Assert.Equal("Metadata Tags:\n{owner=bob}\nClassification Tag:\ntagId = confidential, tagName = Confidential\n",
                    folder.Run("classify:get-tags", "b.txt").Output);
            }
        }

        [Fact]
        public void RemoveTagsGivesTheOriginalBytesAndTheFileId()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                folder.Run("classify:put-metadata-tags", "a.html", "b.html", "owner", "bob");
                folder.Run("classify:put-classification-tag", "b.html", "c.html", "public");
                string output = folder.Run("classify:remove-tags", "c.html", "d.html").Output;
                // The output is a single line holding a 36-character id of hex digits and dashes.
                Assert.Matches("^AlrelixFileId: [0-9a-f-]{36}\n$", output);
                // Removing the tags from c.html, which went through two tagging steps, gives back
                // exactly the bytes of the secured a.html.
                Assert.Equal(File.ReadAllBytes(folder.PathOf("a.html")), File.ReadAllBytes(folder.PathOf("d.html")));
                // b.html carries only the metadata tags yet yields the same output line, so the
                // file id stays the same through the second tagging step.
                Assert.Equal(output, folder.Run("classify:remove-tags", "b.html", "e.html").Output);
            }
        }

        [Fact]
        public void WrongTagRequestsAreReported()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "text");
                Assert.Equal("Tag with tagId 'secret' not found\n", folder.Run("classify:put-classification-tag", "a.txt", "b.txt", "secret").Output);
                // put-metadata-tags with no key-value pairs prints Not Tagged.
                Assert.Equal("Not Tagged\n", folder.Run("classify:put-metadata-tags", "a.txt", "b.txt").Output);
                // A key without a value leaves an odd count of trailing arguments, which is
                // refused with exit code 1 and the usage text.
                var (exitCode, output) = folder.Run("classify:put-tags", "a.txt", "b.txt", "public", "owner");
                Assert.Equal(1, exitCode);
                Assert.StartsWith("Usage:", output);
            }
        }
    }
}
