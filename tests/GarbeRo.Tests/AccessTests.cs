/*
 * Checks the access-list commands by running the program in a fresh ProgramFolder, where each test
 * first secures a.txt into a.html to get a doc id. Grants and revokes name the secured file, while
 * get-doc-policies and change-access take the doc id that secure printed, so both refer to the
 * same document. Results are read from the printed output, where each policy list ends in a
 * newline.
 */
using Xunit;

namespace GarbeRo.Tests
{
    public class AccessTests
    {
        [Fact]
        public void GrantAccessGivesTheUserItsOwnAndEveryonesPolicies()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                Assert.Equal(0, folder.Run("grant-access", "a.html", "bob", "P1", "Everyone", "P2").ExitCode);
                // bob gets his own P1 and Everyone's P2, joined by a comma in grant order; carol,
                // never named, still gets P2 through Everyone.
                Assert.Equal("P1,P2\n", folder.Run("get-doc-policies", docId, "bob").Output);
                Assert.Equal("P2\n", folder.Run("get-doc-policies", docId, "carol").Output);
            }
        }

        [Fact]
        public void RevokeAccessRemovesOnlyTheNamedUsers()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                folder.Run("grant-access", "a.html", "bob", "P1", "carol", "P2");
                folder.Run("revoke-access", "a.html", "bob");
                // A user with no entry left prints an empty line, not an error.
                Assert.Equal("\n", folder.Run("get-doc-policies", docId, "bob").Output);
                Assert.Equal("P2\n", folder.Run("get-doc-policies", docId, "carol").Output);
            }
        }

        [Fact]
        public void RevokeAllAccessRemovesEveryEntry()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                folder.Run("grant-access", "a.html", "bob", "P1", "AuthenticatedUser", "P2");
                folder.Run("revoke-all-access", "a.html");
                Assert.Equal("\n", folder.Run("get-doc-policies", docId, "bob").Output);
            }
        }

        [Fact]
        public void ChangeAccessGrantsAndRevokes()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                // --type:group and the later --name and --policy-id build a second entry; bob,
                // named before any --type, is listed as a user with an empty sharing policy id.
                string granted = folder.Run("change-access", "--doc-id:" + docId, "--name:bob", "--policy-id:P1",
                    "--action:grant", "--type:group", "--name:team", "--policy-id:P2", "--sharing-policy-id:S2").Output;
                Assert.Equal("\naccesses for doc " + docId + "\n"
                    + "\nresource type: user\nname: bob\npolicyId: P1\nsharingPolicyId: \n"
                    + "\nresource type: group\nname: team\npolicyId: P2\nsharingPolicyId: S2\n", granted);

                string revoked = folder.Run("change-access", "--doc-id:" + docId, "--action:revoke", "--name:bob").Output;
                Assert.DoesNotContain("bob", revoked);
                Assert.Contains("name: team", revoked);
            }
        }

        [Fact]
        public void WrongAccessArgumentsAreRefused()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string docId = folder.Secure();
                // Although --doc-id is given, placing it after --name gets it reported missing, so
                // the order of the options matters here.
                Assert.Contains("doc-id is missing", folder.Run("change-access", "--name:bob", "--doc-id:" + docId).Output);
                Assert.Contains("no policyId for " + docId, folder.Run("change-access", "--doc-id:" + docId, "--name:bob").Output);
                Assert.Contains("Invalid resoure type: robot", folder.Run("change-access", "--doc-id:" + docId, "--type:robot").Output);

                // Names and policy ids go in pairs, so a name without a policy id ends with exit
                // code 1 and the usage text.
                var (exitCode, output) = folder.Run("grant-access", "a.html", "bob");
                Assert.Equal(1, exitCode);
                Assert.StartsWith("Usage:", output);
            }
        }
    }
}
