/*
 * Checks the document commands end to end: secure with its stream and bulk forms, unsecure in
 * whole or by range, the metadata and detail queries, and the updates kept in the folder's store.
 * Each test works in its own ProgramFolder, mostly starting from ProgramFolder.Secure, which
 * returns the doc id that later commands take. Round trips are checked by comparing the recovered
 * bytes or text with what was written, while queries are checked by fragments of the printed
 * output.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace GarbeRo.Tests
{
    public class SecuredDocumentTests
    {
        [Fact]
        public void GetPoliciesListsTheConfiguredPolicies()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                var (exitCode, output) = folder.Run("get-policies");
                Assert.Equal(0, exitCode);
                // Each policy is expected as its id, a space and its name, with the ids appearing
                // verbatim.
                Assert.Contains("8f2c4e1a-0b7d-4f3e-9a61-2d5c7b9e0f11 Read only", output);
                Assert.Contains("3b9d6a72-5e14-4c08-b2f7-91a0e6d4c355 Full control", output);
            }
        }

        [Fact]
        public void SecureEncryptsAndUnsecureGivesTheBytesBack()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "Hello, secured world!");
                var (exitCode, output) = folder.Run("secure", "a.txt", "a.html");
                Assert.Equal(0, exitCode);
                // The id is 36 hex digits and dashes and the key 64 hex digits; Multiline lets ^
                // and $ match at the ends of that line.
                Assert.Matches(new Regex("^DocId=[0-9a-f-]{36}, DocKey=[0-9a-f]{64}$", RegexOptions.Multiline), output);
                // The plain text must not show up anywhere in the secured file.
                Assert.DoesNotContain("secured world", File.ReadAllText(folder.PathOf("a.html")));

                folder.Run("unsecure", "a.html", "b.txt");
                Assert.Equal("Hello, secured world!", File.ReadAllText(folder.PathOf("b.txt")));
            }
        }

        [Fact]
        public void SecureInputStreamThenUnsecureStreamGivesTheBytesBack()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                byte[] bytes = new byte[10000];
                // Seed 1 makes the 10,000 bytes the same on every run while still covering
                // arbitrary binary values.
                new System.Random(1).NextBytes(bytes);
                File.WriteAllBytes(folder.PathOf("a.bin"), bytes);
                Assert.Equal(0, folder.Run("secure-input-stream", "a.bin", "a.html").ExitCode);
                folder.Run("unsecure-stream", "a.html", "b.bin");
                Assert.Equal(bytes, File.ReadAllBytes(folder.PathOf("b.bin")));
            }
        }

        [Fact]
        public void SecureBulkSecuresEachFileBesideItself()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "first");
                File.WriteAllText(folder.PathOf("b.txt"), "second");
                // Each input is secured beside itself under its name plus .html, giving a.txt.html
                // and b.txt.html.
                folder.Run("secure-bulk", "a.txt", "b.txt");
                folder.Run("unsecure", "a.txt.html", "a.out");
                folder.Run("unsecure", "b.txt.html", "b.out");
                Assert.Equal("first", File.ReadAllText(folder.PathOf("a.out")));
                Assert.Equal("second", File.ReadAllText(folder.PathOf("b.out")));
            }
        }

        [Fact]
        public void UnsecureRangePrintsTheRequestedBytes()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.Secure();
                // In "Hello, secured world!", counting from 0, "secured" starts at index 7 and is
                // 7 characters long.
                Assert.Equal("secured\n", folder.Run("unsecure-range", "a.html", "7", "7").Output);
            }
        }

        [Theory]
        [InlineData("get-metadata")]
        [InlineData("get-metadata-stream")]
        public void GetMetadataReadsSecuredFilesOnly(string command)
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                string output = folder.Run(command, "a.html").Output;
                Assert.Contains("docId is '" + docId + "'", output);
                // docName keeps the input name a.txt, not the name of the secured output.
                Assert.Contains("docName is 'a.txt'", output);
                Assert.Contains("mimeType is 'text/plain'", output);
                Assert.Contains("serverUrl is 'https://policy.example.com'", output);
                Assert.Contains("tenant is 'demo'", output);
                // The same command on a plain file prints this single line.
                Assert.Equal("'a.txt' is not a secure file\n", folder.Run(command, "a.txt").Output);
            }
        }

        [Fact]
        public void GetDocKeyPrintsTheKeyThatSecurePrinted()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText(folder.PathOf("a.txt"), "text");
                // Group 1 captures the doc id and group 2 the key from secure's output line.
                Match secured = Regex.Match(folder.Run("secure", "a.txt", "a.html").Output, "DocId=(.+), DocKey=(.+)\n");
                Assert.Equal("Key is [" + secured.Groups[2].Value + "]\n", folder.Run("get-doc-key", secured.Groups[1].Value).Output);
            }
        }

        [Fact]
        public void GetDocDetailsPrintsTheIdsGivenToSecure()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                // The options follow the two file names, and get-doc-details is expected to echo
                // them back as clientDocId and mappingTag.
                string docId = folder.Secure("--doc-id:client-7", "--mapping-tag:tag-1");
                string output = folder.Run("get-doc-details", docId).Output;
                Assert.Contains("docName is 'a.txt'", output);
                Assert.Contains("clientDocId is 'client-7'", output);
                Assert.Contains("mappingTag is 'tag-1'", output);
            }
        }

        [Fact]
        public void UpdateMappingTagIsSeenInTheDetails()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure("--mapping-tag:old");
                Assert.Equal("Update mapping tag is successful\n", folder.Run("update-mapping-tag", docId, "new").Output);
                Assert.Contains("mappingTag is 'new'", folder.Run("get-doc-details", docId).Output);
            }
        }

        [Fact]
        public void ChangeOwnerIsKeptInTheStore()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                Assert.Equal("Change owner is successful\n", folder.Run("change-owner", docId, "alice").Output);
                // The store keeps one JSON file per doc id under store/, written with no space
                // after the colon.
                Assert.Contains("\"owner\":\"alice\"", File.ReadAllText(folder.PathOf("store/" + docId + ".json")));
            }
        }

        [Fact]
        public void WrongCommandsAndUnknownDocIdsAreReported()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                var (exitCode, output) = folder.Run();
                Assert.Equal(1, exitCode);
                Assert.StartsWith("Usage:", output);
                // Tuple equality compares both the exit code and the whole output.
                Assert.Equal((1, "unknown command\n"), folder.Run("no-such-command"));
                (exitCode, output) = folder.Run("get-doc-details", "0000");
                // A doc id that was never secured exits with 1 and names the id.
                Assert.Equal(1, exitCode);
                Assert.Contains("unknown doc id: 0000", output);
            }
        }
    }
}
