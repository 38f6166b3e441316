/*
 * Command-line front end that runs one SDK operation, chosen by the first argument, and then ends
 * the process. The operations cover securing and unsecuring files or streams, reading metadata,
 * keys and document details, changing access or ownership, and reading or writing classification
 * and metadata tags. Main checks the argument count for the chosen command and parses the
 * remaining arguments into paths, dictionaries or change-access records. It then calls one static
 * helper and exits with code 0, while a bad count prints usage and exits with 1. Every helper that
 * talks to the service gets a fresh securer or classificator built from conf.json by CreateSecurer
 * or CreateClassificator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenviTo;

namespace GarbeRo
{
    /// <summary>
    /// All state is static and set once. Each run handles exactly one command, so nothing carries
    /// over between operations.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Option prefixes used by the secure and change-access parsers. An argument matches with
        /// StartsWith, and its value is whatever follows the prefix, so '--doc-id:abc' yields 'abc'
        /// and a bare '--doc-id:' yields an empty string. No prefix is the start of another, so the
        /// order of the StartsWith checks never changes which branch an argument lands in.
        /// </summary>
        private static string docIdPrefix = "--doc-id:";
        private static string actionPrefix = "--action:";
        private static string typePrefix = "--type:";
        private static string namePrefix = "--name:";
        private static string policyIdPrefix = "--policy-id:";
        private static string sharingPolicyIdPrefix = "--sharing-policy-id:";
        private static string mappingTagPrefix = "--mapping-tag:";

        static void Main(string[] args)
        {
            // Environment.Exit does not throw, so this catch only sees failures from argument
            // parsing and SDK calls. After printing, such failures end with exit code 1, as usage
            // errors do.
            try
            {
                // Every command branch below ends in Environment.Exit, so at most one command
                // runs, and a name matching none of them falls through to the 'unknown command'
                // message. Most count checks only set a minimum, so extra trailing arguments are
                // ignored. Command names are compared exactly and are case-sensitive.
                int argsCount = args.Length;
                if (argsCount < 1)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                string command = args[0];

                // get-policies reads no further arguments, and any extra ones are ignored.
                if ("get-policies".Equals(command))
                {
                    GetPolicies();
                    Environment.Exit(0);
                }
                if ("grant-access".Equals(command))
                {
                    // grant-access registers the user name and policy id on the specified document, for example
                    // grant-access document.txt Everyone policy-id
                    // here document.txt is the name of the document for which to add access policies,
                    // Everyone is the name of the user to which to grant access,
                    // and policy-id is the policy id guid to apply for the specified user name, so that the user may have access to the file
                    if (argsCount < 4 || argsCount % 2 == 1)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // The command and the path take two slots, so the count must be even and at
                    // least four, and the remaining arguments pair up as user then policy starting
                    // at index 2. For example, 'grant-access doc.txt Everyone P1' has four. The
                    // dictionary is keyed by user name, so a repeated user keeps only its last
                    // policy: 'a P1 a P2' maps a to P2.
                    Dictionary<string, string> accessMap = new Dictionary<string, string>();
                    string path = args[1];
                    // The loop stops before the last index, so args[i + 1] is always in range. The
                    // even-count check above guarantees that no unpaired argument is left over.
                    for (int i = 2; i < (argsCount - 1); i += 2)
                    {
                        accessMap[args[i]] = args[i + 1];
                    }
                    GrantAccess(path, accessMap);
                    Environment.Exit(0);
                }
                if ("revoke-access".Equals(command))
                {
                    // revove-access removes the registration for access of the specified users on the specified document, for example
                    // revoke-access document.txt Everyone [AuthenticatedUser ...]
                    // here document.txt is the name of the document for which to revoke access policies
                    // "Everyone" or "AuthenticatedUser" are the predefined names for 'Public' and any 'Logged in user'
                    // any additional user name may also be provided
                    if (argsCount < 3)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    string path = args[1];
                    // Every argument from index 2 on is passed in order as a user name. Duplicates
                    // are passed through as given and are not merged here.
                    List<string> users = new List<string>();
                    for (int i = 2; i < argsCount; i++)
                    {
                        users.Add(args[i]);
                    }
                    RevokeAccess(path, users);
                    Environment.Exit(0);
                }
                if ("revoke-all-access".Equals(command))
                {
                    // revove-all-access removes the registration for access of all the users on the specified document, for example
                    // revoke-all-access document.txt
                    // here document.txt is the name of the document for which to revoke access policies
                    if (argsCount < 2)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // Only the path at args[1] is read. revoke-all-access takes no user names.
                    string path = args[1];
                    RevokeAllAccess(path);
                    Environment.Exit(0);
                }
                if ("secure".Equals(command) || "secure-input-stream".Equals(command))
                {
                    // secures the file so that it may be unsecured by the trusted client
                    if (argsCount < 3)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // Both values stay null when their option is absent, and the SDK receives null
                    // in that case. A repeated option keeps its last value. Any argument without
                    // one of the two prefixes throws, which Main's catch turns into exit code 1
                    // before anything is secured.
                    string clientDocId = null;
                    string mappingTag = null;
                    for (int i = 3; i < args.Length; i++)
                    {
                        string arg = args[i];
                        if (arg.StartsWith(docIdPrefix))
                        {
                            clientDocId = arg.Substring(docIdPrefix.Length);
                        }
                        else if (arg.StartsWith(mappingTagPrefix))
                        {
                            mappingTag = arg.Substring(mappingTagPrefix.Length);
                        }
                        else
                        {
                            throw new Exception("invalid argiment: " + arg);
                        }
                    }
                    // Only the plain secure form passes the mapping tag. secure-input-stream
                    // parses --mapping-tag: the same way but hands just the client doc id to
                    // SecureInputStream.
                    if ("secure".Equals(command))
                    {
                        Secure(args[1], args[2], clientDocId, mappingTag);
                    }
                    else if ("secure-input-stream".Equals(command))
                    {
                        SecureInputStream(args[1], args[2], clientDocId);
                    }
                    Environment.Exit(0);
                }
                if ("secure-bulk".Equals(command))
                {
                    // secure source with extession .abc to target with extentions .abc.html
                    // i.e.: "secure-bulk d:\tmp\a.txt d:\tmp\b.txt" will result in two files:
                    // d:\tmp\a.txt.html and d:\tmp\b.txt.html
                    if (argsCount < 2)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // Copies args[1..] into a zero-based array, so 'secure-bulk a.txt b.txt' gives
                    // a two-element array holding a.txt and b.txt.
                    string[] filePaths = new string[argsCount - 1];
                    for (int i = 1; i < argsCount; i++)
                    {
                        filePaths[i - 1] = args[i];
                    }
                    SecureBulk(filePaths);
                    Environment.Exit(0);
                }
                if ("unsecure".Equals(command) || "unsecure-stream".Equals(command))
                {
                    // unsecures the file
                    if (argsCount < 3)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // Both forms take the same two paths. They differ only in going through the
                    // file API or the stream API.
                    if ("unsecure".Equals(command))
                    {
                        Unsecure(args[1], args[2]);
                    }
                    else
                    {
                        UnsecureStream(args[1], args[2]);
                    }
                    Environment.Exit(0);
                }
                if ("unsecure-range".Equals(command))
                {
                    // unsecures the specified range from a secure file
                    if (argsCount < 4)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // Both numbers go through Convert.ToInt64, so a non-numeric value throws
                    // FormatException and ends in the catch with exit code 1. UnsecureRange uses
                    // the second number as a count of bytes to read from the start position.
                    UnsecureRange(args[1], Convert.ToInt64(args[2]), Convert.ToInt64(args[3]));
                    Environment.Exit(0);
                }
                if ("get-metadata".Equals(command))
                {
                    // prints the metadata of the file, if the file is a secured one, which one may not access
                    if (argsCount < 2)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // GetMetadata prints a 'not a secure file' line instead of failing when the
                    // SDK returns no metadata.
                    GetMetadata(args[1]);
                    Environment.Exit(0);
                }
                if ("get-metadata-stream".Equals(command))
                {
                    // like get-metadata but works with stream from file
                    if (argsCount < 2)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // Same output as get-metadata, but the SDK reads from an open FileStream
                    // rather than from a path.
                    GetMetadataStream(args[1]);
                    Environment.Exit(0);
                }
                if ("get-doc-policies".Equals(command))
                {
                    // gets the policies for the document for a particular user
                    // useful when Everyone has a policy or when Domain policy is applied
                    if (argsCount < 3)
                    {
                        PrintUsage();
                        Environment.Exit(1);
                    }
                    // The document id comes first and the user second. The SDK's result is printed
                    // unchanged.
                    GetDocPolicies(args[1], args[2]);
                    Environment.Exit(0);
                }

                if ("get-doc-key".Equals(command))
                {
                    // gets the document key usefull for decrypt the resulted secured document by ourselves
                    if (argsCount < 2)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // The key bytes are printed as lower-case hex by GetKey.
                GetKey(args[1]);
                Environment.Exit(0);
            }

                if ("change-access".Equals(command))
                {
                    // change the access of a file
                    // the parameters are expected in the following format:
                    // --doc-id:<docId> [--name:<user-name> --type:<user|group|domain|anon> --policy-id:<policy-id> --sharing-policy-id:<sharing-policy-id>]+
                    if (argsCount < 2)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // The whole array is handed over, command included. ChangeAccess starts reading at
                // index 1 and does its own validation, so the only check here is that some
                // argument follows the command.
                ChangeAccess(args);
                Environment.Exit(0);
            }

            if ("change-owner".Equals(command))
            {
                // change the owner of a file
                // the parameters are expected in the following format:
                // <doc-id> <user>
                if (argsCount != 3)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // The count must be exactly three, so extra arguments are rejected here, unlike
                // most commands. The success line prints only if ChangeOwner returns without
                // throwing.
                ChangeOwner(args[1], args[2]);
                Console.WriteLine("Change owner is successful");
                Environment.Exit(0);
            }

            if ("update-mapping-tag".Equals(command))
            {
                // update the mapping tag of a file
                // the parameters are expected in the following format:
                // <doc-id> <mapping-tag>
                if (argsCount != 3)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // Exactly three arguments are required, as for change-owner. The success message
                // depends only on UpdateMappingTag not throwing.
                UpdateMappingTag(args[1], args[2]);
                Console.WriteLine("Update mapping tag is successful");
                Environment.Exit(0);
            }

            if ("get-doc-details".Equals(command))
            {
                // returns the document details for a specific docuemnt id
                // the parameters are expected in the following format:
                // <doc-id>
                if (argsCount < 2)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // Only args[1] is read. The four printed fields come straight from the SDK's
                // details object.
                GetDocDetails(args[1]);
                Environment.Exit(0);
            }

            // Tagging API

            if ("classify:put-metadata-tags".Equals(command))
            {
                // Applies (overrides) metadata tags to a file
                // the parameters are expected in the following format:
                // classify:put-metadata-tags <input-path> <output-path> <tag-name tag-value>+
                if (argsCount < 3 || argsCount % 2 == 0)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }

                // The count must be odd and at least three: three fixed slots plus name/value
                // pairs, so 'classify:put-metadata-tags in out k v' has five. Exactly three is
                // accepted and sends an empty tag map. A later pair with the same name overwrites
                // an earlier one.
                var sourcePath = args[1];
                var targetPath = args[2];
                var tags = new Dictionary<string, string>();
                for (int i = 3; i < (argsCount - 1); i += 2)
                {
                    tags[args[i]] = args[i + 1];
                }

                Classify_PutMetadataTagsForFile(sourcePath, targetPath, tags);

                Environment.Exit(0);
            }

            if ("classify:get-metadata-tags".Equals(command))
            {
                // Returns the metadata tags of a file
                // the parameters are expected in the following format:
                // classifiy:get-metadata-tags <input-path>
                if (argsCount < 2)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // Only the input path is read; no output file is written for a read-only tag
                // query.
                var path = args[1];

                Classify_GetMetadataTagsForFile(path);
                Environment.Exit(0);
            }

            // This command has no count check. It needs no arguments and ignores any extras.
            if ("classify:get-classification-tags".Equals(command))
            {
                // Returns the available classification tags
                // the parameters are expected in the following format:
                // classify:get-classification-tags

                Classify_GetClassificationTags();
                Environment.Exit(0);
            }

            if ("classify:put-classification-tag".Equals(command))
            {
                // Applies (overrides) a classification tag
                // the parameters are expected in the following format:
                // classify:put-classification-tag <input-path> <output-path> <tag-id>
                if (argsCount < 4)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }

                // The tag id is passed on as text. The helper resolves it to a tag object from the
                // server's list before writing.
                var sourcePath = args[1];
                var targetPath = args[2];
                var tagId = args[3];

                Classify_PutClassificationTagForFile(sourcePath, targetPath, tagId);

                Environment.Exit(0);
            }

            if ("classify:get-classification-tag".Equals(command))
            {
                // Returns the classification tag of a file
                // the parameters are expected in the following format:
                // get-classification-tag <input-path>
                if (argsCount < 2)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                var path = args[1];

                Classify_GetClassificationTagForFile(path);
                Environment.Exit(0);
            }

            if ("classify:put-tags".Equals(command))
            {
                // Applies (overrides) metadata and classification tags to a file
                // the parameters are expected in the following format:
                // put-tags <input-path> <output-path> <classification-tag-id> <metadata-tag-name metadata-tag-value>+
                if (argsCount < 4 || argsCount % 2 == 1)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }

                // Four fixed slots plus pairs make the count even, so 'classify:put-tags in out T
                // k v' has six. Four alone sends no metadata tags. Pairs start at index 4, after
                // the classification tag id.
                var sourcePath = args[1];
                var targetPath = args[2];
                var tagId = args[3];
                var tags = new Dictionary<string, string>();
                for (int i = 4; i < (argsCount - 1); i += 2)
                {
                    tags[args[i]] = args[i + 1];
                }

                Classify_PutTagsForFile(sourcePath, targetPath, tagId, tags);

                Environment.Exit(0);
            }

            if ("classify:get-tags".Equals(command))
            {
                // Returns all tags of a file
                // the parameters are expected in the following format:
                // get-tags <input-path>
                if (argsCount < 2)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }
                // Only the input path is read. Both the metadata tags and the classification tag
                // are printed.
                var path = args[1];

                Classify_GetTagsForFile(path);
                Environment.Exit(0);
            }

            if ("classify:remove-tags".Equals(command))
            {
                // Removes all tags from a copy of a file
                // the parameters are expected in the following format:
                // classify:remove-tags <input-path> <output-path>
                if (argsCount < 3)
                {
                    PrintUsage();
                    Environment.Exit(1);
                }

                // The source is left as it is; the untagged copy goes to the target path.
                var sourcePath = args[1];
                var targetPath = args[2];

                Classify_RemoveTagsFromFile(sourcePath, targetPath);

                Environment.Exit(0);
            }

                // This is reached only when no branch above matched, since each branch exits on
                // its own.
                Console.WriteLine("unknown command");
                Environment.Exit(1);
            }
            catch (Exception e)
        {
            // ToString includes the exception type, message and stack trace, so SDK failures and
            // the parsing exceptions thrown above all print in full before exit code 1.
            Console.WriteLine(e.ToString());
            Environment.Exit(1);
        }
    }

    /// <summary>
    /// Only the exact lower-case words 'grant' and 'revoke' are accepted. 'Grant' or an empty value
    /// throws and aborts the whole change-access parse.
    /// </summary>
    private static ChangeAccessActionType StrToAction(string value)
    {
        if ("grant".Equals(value))
        {
            return ChangeAccessActionType.Grant_Access;
        }
        else if ("revoke".Equals(value))
        {
            return ChangeAccessActionType.Revoke_Access;
        }
        throw new Exception("Invalid action: " + value);
    }

    /// <summary>
    /// Maps the four lower-case words to SDK resource types. Any other text throws, which stops
    /// ChangeAccess before any change is sent.
    /// </summary>
    private static ResourceType StrToResourceType(string value)
    {
        if ("user".Equals(value))
        {
            return ResourceType.ResourceType_User;
        }
        else if ("group".Equals(value))
        {
            return ResourceType.ResourceType_Group;
        }
        else if ("domain".Equals(value))
        {
            return ResourceType.ResourceType_Domain;
        }
        else if ("anon".Equals(value))
        {
            return ResourceType.ResourceType_Anonymous;
        }
        throw new Exception("Invalid resoure type: " + value);
    }

    /// <summary>
    /// Inverse of StrToResourceType, used only for printing. A value outside the four known types
    /// throws, which stops PrintDocAccessItems partway through its list.
    /// </summary>
    private static string ResourceTypeToStr(ResourceType value)
    {
        switch (value)
        {
            case ResourceType.ResourceType_Anonymous:
                return "anon";
            case ResourceType.ResourceType_User:
                return "user";
            case ResourceType.ResourceType_Group:
                return "group";
            case ResourceType.ResourceType_Domain:
                return "domain";
            default:
                throw new Exception("Invalid resourceType: " + value.ToString());
        }
    }

    /// <summary>
    /// Each record starts with a blank line, so several documents' lists stay visually separated.
    /// The policy and sharing policy ids print as-is, even when empty.
    /// </summary>
    private static void PrintDocAccessItems(IDocAccessItem[] docAccessItems)
    {
        foreach (var docAccessItem in docAccessItems)
        {
            Console.WriteLine();
            Console.WriteLine("resource type: " + ResourceTypeToStr(docAccessItem.ResourceType));
            Console.WriteLine("name: " + docAccessItem.ResourceName);
            Console.WriteLine("policyId: " + docAccessItem.PolicyId);
            Console.WriteLine("sharingPolicyId: " + docAccessItem.SharingPolicyId);
        }
    }

    /// <summary>
    /// Moves the record being built into the current doc's list. A null item means nothing is
    /// pending, so calling this twice in a row adds nothing. A record must have a resource name,
    /// and it needs a policy id only when its action is grant, so revoke records may omit it. The
    /// ref parameter lets this set the caller's variable to null, so the next field argument starts
    /// a fresh record.
    /// </summary>
    private static void ProcessCurrentAccessItem(List<IChangeAccessItem> docAccessItems, ref IChangeAccessItem accessItem, string docId)
    {
        if (accessItem != null)
        {
            // validate that current tmpDocAccess info has the required info
            if (string.IsNullOrEmpty(accessItem.ResourceName))
            {
                throw new Exception("no resource name for " + docId);
            }
            if (string.IsNullOrEmpty(accessItem.PolicyId) && accessItem.Action == ChangeAccessActionType.Grant_Access)
            {
                throw new Exception("no policyId for " + docId);
            }
            // copy the info
            docAccessItems.Add(accessItem);
            // clear
            accessItem = null;
        }
    }

    // if permissions configured for this doc, store them in the accessList
    private static void ProcessCurrentDocId(IMap accessList, List<IChangeAccessItem> docAccessItems, ref IChangeAccessItem accessItem, string docId, string arg)
    {
        // processs the currnet doc permissions, store them on the output accessList
        if (!string.IsNullOrEmpty(docId))
        {
            // An empty doc id means no --doc-id: has been seen yet, so the first flush in
            // ChangeAccess stores nothing. ToArray copies the list, which lets ChangeAccess clear
            // and reuse the same list for the next doc without altering what was stored.
            ProcessCurrentAccessItem(docAccessItems, ref accessItem, docId);
            accessList.Set(docId, docAccessItems.ToArray());
        }
    }

    /// <summary>
    /// Parses doc-id records into a map from doc id to an array of change items, applies them in
    /// one securer call, and then prints each doc's resulting access. Records are split by
    /// --action:, which flushes the pending item, and by --doc-id:, which also stores the doc's
    /// list. For '--doc-id:A --action:grant --name:bob --type:user --policy-id:P --doc-id:B', A
    /// gets one grant item for bob and B gets an empty array.
    /// </summary>
    private static void ChangeAccess(string[] args)
    {
        IAlrelixSdk alrelixSdk = new AlrelixSdk();
        // create a map of docId->IDocAccessItem[]
        IMap accessList = alrelixSdk.CreateMap();
        // for each docId
        // prepare current docInfo
        string currentDocId = "";
        // prepare current tmpDocAccess info
        IChangeAccessItem accessItem = null;
        // new DocAccess array
        List<IChangeAccessItem> docAccessItems = new List<IChangeAccessItem>();
        // Starts at index 1 because args[0] is the command name.
        for (int i = 1; i < args.Length; i++)
        {
            string arg = args[i];
            if (arg.StartsWith(docIdPrefix))
            {
                // process the currnet doc permissions, store them on the output accessList
                ProcessCurrentDocId(accessList, docAccessItems, ref accessItem, currentDocId, arg);
                currentDocId = arg.Substring(docIdPrefix.Length);
                docAccessItems.Clear();
                continue;
            }
            // Every field option needs a doc id first. A field that arrives with no pending record
            // gets a fresh one, created without an action. --action: is left out here because its
            // own branch below flushes and creates the record itself.
            if (arg.StartsWith(actionPrefix) || arg.StartsWith(typePrefix) || arg.StartsWith(namePrefix) || arg.StartsWith(policyIdPrefix) || arg.StartsWith(sharingPolicyIdPrefix))
            {
                // check that docId is defined
                if (string.IsNullOrEmpty(currentDocId))
                {
                    throw new Exception("invalid argiment: " + arg + ": doc-id is missing");
                }
                if (accessItem == null && !arg.StartsWith(actionPrefix))
                {
                    accessItem = alrelixSdk.CreateChangeAccessItem();
                }
            }
            // --action: closes the pending record, so fields given before an action belong to the
            // earlier record. For '--name:a --action:revoke --name:b', the first record is a with
            // the new item's default action, and the second is a revoke for b.
            if (arg.StartsWith(actionPrefix))
            {
                // marks the end of the current access record (if exists)
                ProcessCurrentAccessItem(docAccessItems, ref accessItem, currentDocId);
                // begin a new record
                accessItem = alrelixSdk.CreateChangeAccessItem();

                accessItem.Action = StrToAction(arg.Substring(actionPrefix.Length));
            }
            else if (arg.StartsWith(typePrefix))
            {
                // accessItem cannot be null here, because the check above creates one for any
                // field option that finds none pending.
                accessItem.ResourceType = StrToResourceType(arg.Substring(typePrefix.Length));
            }
            else if (arg.StartsWith(namePrefix))
            {
                accessItem.ResourceName = arg.Substring(namePrefix.Length);
            }
            else if (arg.StartsWith(policyIdPrefix))
            {
                accessItem.PolicyId = arg.Substring(policyIdPrefix.Length);
            }
            else if (arg.StartsWith(sharingPolicyIdPrefix))
            {
                accessItem.SharingPolicyId = arg.Substring(sharingPolicyIdPrefix.Length);
            }
            else
            {
                // An argument with no known prefix aborts the whole parse, so no change is sent
                // for any doc on the command line.
                throw new Exception("invalid argiment: " + arg);
            }
        }
        // process the currnet doc permissions, store them on the output accessList
        ProcessCurrentDocId(accessList, docAccessItems, ref accessItem, currentDocId, "");

        // The last doc was stored by the final flush just above. The map is empty only when no
        // non-empty doc id appeared, so 'change-access --doc-id:' ends here because an empty id is
        // never stored.
        if (accessList.Count == 0)
        {
            throw new Exception("accessList is empty");
        }

        // the command line may include some docIds without any permission changes, filter those
        var accessListFiltered = alrelixSdk.CreateMap();
        foreach (string key in accessList.GetKeys())
        {
            Array accessItems = accessList.Get(key) as Array;
            if (accessItems != null && accessItems.Length > 0)
            {
                accessListFiltered.Set(key, accessItems);
            }
        }

        ISecurer securer = CreateSecurer();
        // The change call and the wait after it happen only when some doc has items. A command
        // that names docs without any fields goes straight to printing their current access.
        if (accessListFiltered.Count > 0)
        {
            securer.ChangeAccess(accessList);
            // hack: to avoid transaction isolation issues with Oracle (VER-2750),
            // we need to wait until transation is commited
            // enough time might be different with each environment, in dev env is 5s was
            // sufficent
            System.Threading.Thread.Sleep(5 * 1000);
        }

        // Printing walks every parsed doc id, including those with no changes, and fetches each
        // one's access after the wait. The output therefore reflects the server state after the
        // change.
        foreach (string docId in accessList.GetKeys())
        {
            // and print the result
            var accessItems = securer.GetAllAccessForDocId(docId);
            Console.WriteLine();
            Console.WriteLine("accesses for doc " + docId);
            PrintDocAccessItems(accessItems as IDocAccessItem[]);
        }
    }

    /// <summary>
    /// Both values go to the securer unchanged. A failure is thrown back to Main, so the caller's
    /// success line is skipped.
    /// </summary>
    private static void ChangeOwner(string docId, string owner)
    {
        ISecurer securer = CreateSecurer();
        securer.ChangeOwner(docId, owner);
    }

    /// <summary>
    /// Same pattern as ChangeOwner. The caller prints success only if this returns normally.
    /// </summary>
    private static void UpdateMappingTag(string docId, string mappingTag)
    {
        ISecurer securer = CreateSecurer();
        securer.UpdateMappingTag(docId, mappingTag);
    }

    /// <summary>
    /// The policies come back as a single string and are printed without any parsing.
    /// </summary>
    private static void GetDocPolicies(string docId, string userId)
    {
        ISecurer securer = CreateSecurer();
        string policies = securer.GetDocPoliciesForUser(docId, userId);
        Console.WriteLine(policies);
    }

    /// <summary>
    /// Formats each byte as two lower-case hex digits, so the bytes 0x0A and 0xFF give '0aff', and
    /// an n-byte array gives a 2n-character string. The builder is sized to that length up front.
    /// The foreach over the untyped Array unboxes each element as a byte.
    /// </summary>
    private static string ByteArrayToString(Array ba)
    {
        StringBuilder hex = new StringBuilder(ba.Length * 2);
        foreach (byte b in ba)
        {
            hex.AppendFormat("{0:x2}", b);
        }
        return hex.ToString();
    }

    /// <summary>
    /// The brackets make an empty key visible as '[]' instead of a bare label.
    /// </summary>
    private static void GetKey(string docId)
    {
        ISecurer securer = CreateSecurer();
        Array key = securer.GetKeyForDocId(docId);

        Console.WriteLine("Key is [{0}]", ByteArrayToString(key));
    }

    /// <summary>
    /// Prints the four fields of the details object, each quoted, so empty values show as ''.
    /// </summary>
    private static void GetDocDetails(string docId)
    {
            ISecurer securer = CreateSecurer();
            IDocDetails result = securer.GetDocDetailsForDocId(docId);

            Console.WriteLine("docId is '{0}'", result.DocId);
            Console.WriteLine("docName is '{0}'", result.docName);
            Console.WriteLine("clientDocId is '{0}'", result.clientDocId);
            Console.WriteLine("mappingTag is '{0}'", result.mappingTag);
        }

    /// <summary>
    /// Writes the secured form of the source file to the target. The source FileStream is wrapped
    /// by InputIStream for the SDK. The SecureStream it returns is cast to a COM IStream and
    /// wrapped by InputStreamOnIStream so it can be read as a .NET Stream. The source file name,
    /// without its directory, is passed along with an empty string and the client doc id.
    /// </summary>
    private static void SecureInputStream(string sourcePath, string targetPath, string clientDocId)
    {
        using (System.IO.Stream sourceStream = new System.IO.FileStream(sourcePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        using (System.IO.Stream targetStream = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        using (System.IO.Stream securedStream = new InputStreamOnIStream(CreateSecurer().SecureInputStream(new InputIStream(sourceStream), System.IO.Path.GetFileName(sourcePath), "", clientDocId).SecureStream as System.Runtime.InteropServices.ComTypes.IStream))
        {
            byte[] buffer = new byte[4096];
            int readSize = 0;
            // Read returns 0 only at the end of the stream, which ends the loop. A short read
            // writes just readSize bytes, so no stale buffer data reaches the target.
            // FileMode.Create above replaces any existing target file.
            while ((readSize = securedStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                targetStream.Write(buffer, 0, readSize);
            }
        }
    }

    /// <summary>
    /// The securer receives the path and removes every user's access for it.
    /// </summary>
    private static void RevokeAllAccess(string path)
    {
        ISecurer securer = CreateSecurer();
        securer.RevokeAllAccessForFile(path);
    }

    /// <summary>
    /// The list is converted to an array in argument order for the SDK call.
    /// </summary>
    private static void RevokeAccess(string path, List<string> users)
    {
        ISecurer securer = CreateSecurer();
        securer.RevokeAccessForFile(path, users.ToArray());
    }

    /// <summary>
    /// Printed whenever a count check fails, just before exit code 1. It is not printed for
    /// 'unknown command' or for exceptions.
    /// </summary>
    private static void PrintUsage()
    {
        Console.WriteLine("Usage:");
        Console.WriteLine("get-policies");
        Console.WriteLine("secure <input-path> <output-file> [--doc-id:<docId>] [--mapping-tag:<mappingTag>]");
        Console.WriteLine("get-doc-key <doc-id>");
        Console.WriteLine("secure-input-stream <input-path> <output-file> [clientDocId]");
        Console.WriteLine("secure-bulk <input-path>+");
        Console.WriteLine("unsecure <input-path> <output-file>");
        Console.WriteLine("unsecure-stream <input-path> <output-file>");
        Console.WriteLine("unsecure-range <input-path> <range-start> <range-end>");
        Console.WriteLine("grant-access <path> <user-name policy-id>+");
        Console.WriteLine("revoke-access <path> <user-name>+");
        Console.WriteLine("revoke-all-access <path>");
        Console.WriteLine("get-metadata <path>");
        Console.WriteLine("change-access [--doc-id:<docId> [--action:<grant|revoke> --type:<user|group|domain|anon> --name:<user-name> --policy-id:<policy-id> --sharing-policy-id:<sharing-policy-id>]+ ]+");
        Console.WriteLine("change-owner <doc-id> <user>");
        Console.WriteLine("get-doc-details <doc-id>");
        Console.WriteLine("update-mapping-tag <doc-id> <mapping-tag>");
        Console.WriteLine("Classification/Tagging:");
        Console.WriteLine("classify:put-metadata-tags <input-path> <output-file> <tag-name tag-value>+");
        Console.WriteLine("classify:get-metadata-tags <input-path>");
        Console.WriteLine("classify:get-classification-tags");
        Console.WriteLine("classify:put-classification-tag <input-path> <output-file> <tag-id>");
        Console.WriteLine("classify:get-classification-tag <input-path>");
        Console.WriteLine("classify:put-tags <input-path> <output-file> <classification-tag-id> <tag-name tag-value>+");
        Console.WriteLine("classify:get-tags <input-path>");
        Console.WriteLine("classify:remove-tags <input-path> <output-path>");
    }

    /// <summary>
    /// Each call builds a new SDK object and a context read from conf.json, which is resolved
    /// against the current working directory. Each call therefore re-reads the configuration, and
    /// the program fails if it is run from a directory without that file.
    /// </summary>
    private static ISecurer CreateSecurer()
    {
            AlrelixSdk alrelixSdk = new AlrelixSdk();
            IAlrelixSdkContext alrelixSdkContext = alrelixSdk.CreateContextFromFile("conf.json");
            return alrelixSdk.CreateSecurer(alrelixSdkContext);
        }

    /// <summary>
    /// Same construction as CreateSecurer, but it returns a classificator for the tagging commands.
    /// </summary>
    private static IClassificator CreateClassificator()
    {
            AlrelixSdk alrelixSdk = new AlrelixSdk();
            IAlrelixSdkContext alrelixSdkContext = alrelixSdk.CreateContextFromFile("conf.json");
            return alrelixSdk.CreateClassificator(alrelixSdkContext);
        }

    /// <summary>
    /// The client doc id and mapping tag are null when their options were not given. The returned
    /// DocId and DocKey are printed on one line.
    /// </summary>
    private static void Secure(string sourcePath, string targetPath, string clientDocId, string mappingTag)
    {
        ISecurer securer = CreateSecurer();
        ISecureFileResult fileInfo = securer.SecureFile(sourcePath, targetPath, clientDocId, mappingTag);
        Console.WriteLine("DocId={0}, DocKey={1}", fileInfo.DocId, fileInfo.DocKey);
    }

    /// <summary>
    /// Each target is the source path plus '.html', so d:\tmp\a.txt becomes d:\tmp\a.txt.html. One
    /// securer is reused for all files. A failure throws out of the loop and leaves the earlier
    /// files secured and the later ones untouched. Nothing is printed on success.
    /// </summary>
    private static void SecureBulk(string[] sourcePaths)
    {
        ISecurer securer = CreateSecurer();
        for (int i = 0; i < sourcePaths.Length; i++)
        {
            string sourcePath = sourcePaths[i];
            string targetPath = sourcePath + ".html";
            securer.SecureFile(sourcePath, targetPath, null, null);
        }
    }

    /// <summary>
    /// Each element of the untyped Array is cast to IPolicySet by the foreach. One line is printed
    /// per policy: the id, a space, then the name.
    /// </summary>
    private static void GetPolicies()
    {
        ISecurer securer = CreateSecurer();
        Array policies = securer.GetPolicies();
        foreach (IPolicySet policySet in policies)
        {
            Console.WriteLine("{0} {1}", policySet.PolicyId, policySet.PolicyName);
        }
    }

    /// <summary>
    /// The third argument to UnsecureFile is always null in this program.
    /// </summary>
    private static void Unsecure(string sourcePath, string targetPath)
    {
        ISecurer securer = CreateSecurer();
        securer.UnsecureFile(sourcePath, targetPath, null);
    }

    /// <summary>
    /// Same copying pattern as SecureInputStream, in the other direction. The unsecured IStream is
    /// wrapped by InputStreamOnIStream and copied to the target in 4096-byte chunks.
    /// </summary>
    private static void UnsecureStream(string sourcePath, string targetPath)
    {
        using (System.IO.Stream sourceStream = new System.IO.FileStream(sourcePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        using (System.IO.Stream targetStream = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        using (System.IO.Stream unsecuredStream = new InputStreamOnIStream(CreateSecurer().UnsecureInputStream(new InputIStream(sourceStream), null) as System.Runtime.InteropServices.ComTypes.IStream))
        {
            byte[] buffer = new byte[4096];
            int readSize = 0;
            while ((readSize = unsecuredStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                targetStream.Write(buffer, 0, readSize);
            }
        }
    }

    /// <summary>
    /// FullIStream wraps the source, RandomAccessSecureStream returns an IStream, and
    /// FullStreamOnIStream presents it as a .NET Stream whose Position can be set. rangeLength is a
    /// byte count: a start of 10 with a length of 5 asks for bytes 10 to 14 of the unsecured
    /// content.
    /// </summary>
    private static void UnsecureRange(string sourcePath, Int64 rangeStart, Int64 rangeLength)
    {
        using (System.IO.Stream sourceStream = new System.IO.FileStream(sourcePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        using (System.IO.Stream unsecuredStream = new FullStreamOnIStream(CreateSecurer().RandomAccessSecureStream(new FullIStream(sourceStream), null) as System.Runtime.InteropServices.ComTypes.IStream))
        {
            // The buffer is sized to the requested length. A single Read may return fewer bytes,
            // for example near the end of the content, and only readSize bytes are decoded below.
            byte[] buffer = new byte[rangeLength];
            unsecuredStream.Position = rangeStart;
            int readSize = unsecuredStream.Read(buffer, 0, buffer.Length);
            // The bytes read are decoded as UTF-8. A range that cuts a multi-byte character at
            // either edge prints replacement characters there.
            Console.WriteLine(System.Text.Encoding.UTF8.GetChars(buffer, 0, readSize));
        }
    }

    /// <summary>
    /// Copies every user/policy pair into an SDK access list and sends them all in one grant call
    /// for the path.
    /// </summary>
    private static void GrantAccess(string path, Dictionary<string, string> accessMap)
    {
        AlrelixSdk alrelixSdk = new AlrelixSdk();
        IAccessList accessList = alrelixSdk.CreateAccessList();
        foreach (KeyValuePair<string, string> entry in accessMap)
        {
            accessList.Add(entry.Key, entry.Value);
        }
        ISecurer securer = CreateSecurer();
        securer.GrantAccessForFile(path, accessList);
    }

    /// <summary>
    /// A null result means the file is not a secured one. In that case only the 'not a secure file'
    /// line is printed and the call returns normally.
    /// </summary>
    private static void GetMetadata(string path)
    {
        ISecurer securer = CreateSecurer();
        IDocMetadata metadata = securer.GetMetadataForFile(path);
        if (metadata == null)
        {
            Console.WriteLine("'{0}' is not a secure file", path);
        }
        else
        {
            Console.WriteLine("docId is '{0}'", metadata.DocId);
            Console.WriteLine("docName is '{0}'", metadata.docName);
            Console.WriteLine("mimeType is '{0}'", metadata.MimeType);
            Console.WriteLine("serverUrl is '{0}'", metadata.ServerUrl);
            Console.WriteLine("tenant is '{0}'", metadata.Tenant);
        }
    }

    /// <summary>
    /// The FileStream stays open for the whole SDK call, because the call runs inside the using
    /// block. A null result is reported the same way as in GetMetadata.
    /// </summary>
    private static void GetMetadataStream(string path)
    {
        using (System.IO.Stream sourceStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            ISecurer securer = CreateSecurer();
            IDocMetadata metadata = securer.GetMetadataForStream(new InputIStream(sourceStream));
            if (metadata == null)
            {
                Console.WriteLine("'{0}' is not a secure file", path);
            }
            else
            {
                Console.WriteLine("docId is '{0}'", metadata.DocId);
                Console.WriteLine("docName is '{0}'", metadata.docName);
                Console.WriteLine("mimeType is '{0}'", metadata.MimeType);
                Console.WriteLine("serverUrl is '{0}'", metadata.ServerUrl);
                Console.WriteLine("tenant is '{0}'", metadata.Tenant);
            }
        }
    }

    /// <summary>
    /// Copies the dictionary into an SDK string map and writes the tagged copy to the target with
    /// TagOptions_None. Success and NotTagged get their own messages, and any other result prints
    /// its enum value.
    /// </summary>
    private static void Classify_PutMetadataTagsForFile(string sourcePath, string targetPath, Dictionary<string, string> tags)
    {
        AlrelixSdk alrelixSdk = new AlrelixSdk();
        IStringMap metadataTagsMap = alrelixSdk.CreateStringMap();
        foreach (var kvp in tags)
        {
            metadataTagsMap.Set(kvp.Key, kvp.Value);
        }
        MetadataTagsResult result = CreateClassificator().PutMetadataTagsForFile(sourcePath, targetPath, metadataTagsMap, TagOptions.TagOptions_None);

        switch(result)
        {
            case MetadataTagsResult.MetadataTagsResult_Success:
                Console.WriteLine("Success");
                break;
            case MetadataTagsResult.MetadataTagsResult_NotTagged:
                Console.WriteLine("Not Tagged");
                break;
            default:
                Console.WriteLine("Unexpected result: {0}", result);
                break;
        }
    }

    /// <summary>
    /// The map's ToString is printed first, followed by one 'key: value' line per entry, in the
    /// order GetKeys returns them.
    /// </summary>
    private static void Classify_GetMetadataTagsForFile(string path)
    {
        IStringMap map = CreateClassificator().GetMetadataTagsForFile(path, TagOptions.TagOptions_None);
        Console.WriteLine(map.ToString());
        foreach(string key in map.GetKeys())
        {
            Console.WriteLine("{0}: {1}", key, map.Get(key));
        }
    }

    /// <summary>
    /// Each element is cast to IClassificationTag by the foreach. Each tag's id and name are
    /// printed on one line.
    /// </summary>
    private static void Classify_GetClassificationTags()
    {
        var tags = CreateClassificator().GetClassificationTags();
        foreach (IClassificationTag tag in tags)
        {
            Console.WriteLine("tagId = {0}, tagName = {1}", tag.TagId, tag.TagName);
        }
    }

    /// <summary>
    /// Stops at the first tag whose TagId equals the given text, using exact, case-sensitive string
    /// comparison. If none matches, it prints a message and returns, and Main still exits with 0.
    /// Two classificators are created, one for the lookup and one for the write, and each reads
    /// conf.json.
    /// </summary>
    private static void Classify_PutClassificationTagForFile(string sourcePath, string targetPath, string tagId)
    {
        // since GetClassificationTags returns 'Array', need to search for the required tagId in y a linear search
        var tags = CreateClassificator().GetClassificationTags();
        IClassificationTag requestedTag = null;
        foreach (IClassificationTag aTag in tags)
        {
            if (aTag.TagId == tagId)
            {
                requestedTag = aTag;
                break;
            }
        }

        if (requestedTag == null)
        {
            Console.WriteLine("Tag with tagId '{0}' not found", tagId);
            return;
        }

        // This write uses TagOptions_DoNotCreateTempFiles, while the metadata-only put uses
        // TagOptions_None. Each of the four known results maps to its own message.
        var result = CreateClassificator().PutClassificationTagForFile(sourcePath, targetPath, requestedTag, TagOptions.TagOptions_DoNotCreateTempFiles);
        switch(result)
        {
            case ClassificationTagResult.ClassificationTagResult_NewTag:
                Console.WriteLine("Added new classification tag");
                break;
            case ClassificationTagResult.ClassificationTagResult_AlreadyTagged:
                Console.WriteLine("File already tagged, tag was not updated");
                break;
            case ClassificationTagResult.ClassificationTagResult_NotTagged:
                Console.WriteLine("File tag was not tagged");
                break;
            case ClassificationTagResult.ClassificationTagResult_UpdatedTag:
                Console.WriteLine("File was tagged already, tag was updated");
                break;
            default:
                Console.WriteLine("Unexpected result: {0}", result);
                break;
        }
    }

    /// <summary>
    /// The classification tag is printed through its own ToString.
    /// </summary>
    private static void Classify_GetClassificationTagForFile(string sourcePath)
    {
        var tag = CreateClassificator().GetClassificationTagForFile(sourcePath, TagOptions.TagOptions_None);
        Console.WriteLine("Classification Tag:");
        Console.WriteLine(tag.ToString());
    }
    
    /// <summary>
    /// Resolves the classification tag id the same way as Classify_PutClassificationTagForFile and
    /// returns early when it is not found. It then bundles the metadata map and that tag into one
    /// tags object and writes both in a single call.
    /// </summary>
    private static void Classify_PutTagsForFile(string sourcePath, string targetPath, string tagId, Dictionary<string, string> metadataTags)
    {
        // since GetClassificationTags returns 'Array', need to search for the required tagId in y a linear search
        var tags = CreateClassificator().GetClassificationTags();
        IClassificationTag requestedTag = null;
        foreach (IClassificationTag aTag in tags)
        {
            if (aTag.TagId == tagId)
            {
                requestedTag = aTag;
                break;
            }
        }
        if (requestedTag == null)
        {
            Console.WriteLine("Tag with tagId '{0}' not found", tagId);
            return;
        }

        AlrelixSdk alrelixSdk = new AlrelixSdk();
        IStringMap metadataTagsMap = alrelixSdk.CreateStringMap();
        foreach (var kvp in metadataTags)
        {
            metadataTagsMap.Set(kvp.Key, kvp.Value);
        }
        ITags tag = alrelixSdk.CreateTags(metadataTagsMap, requestedTag);

        ITagsResult result = CreateClassificator().PutTagsForFile(sourcePath, targetPath, tag, TagOptions.TagOptions_DoNotCreateTempFiles);
        // The two outcomes are reported separately, metadata first, so one can succeed while the
        // other reports NotTagged.
        switch(result.MetadataTagsResult)
        {
            case MetadataTagsResult.MetadataTagsResult_Success:
                Console.WriteLine("Metadata Tags: Success");
                break;
            case MetadataTagsResult.MetadataTagsResult_NotTagged:
                Console.WriteLine("Metadata Tags: Not Tagged");
                break;
            default:
                Console.WriteLine("Metadata Tags: Unexpected result: {0}", result);
                break;
        }
        switch (result.ClassificationTagResult)
        {
            case ClassificationTagResult.ClassificationTagResult_NewTag:
                Console.WriteLine("Classification Tag: Added new classification tag");
                break;
            case ClassificationTagResult.ClassificationTagResult_AlreadyTagged:
                Console.WriteLine("Classification Tag: File already tagged, tag was not updated");
                break;
            case ClassificationTagResult.ClassificationTagResult_NotTagged:
                Console.WriteLine("Classification Tag: File tag was not tagged");
                break;
            case ClassificationTagResult.ClassificationTagResult_UpdatedTag:
                Console.WriteLine("Classification Tag: File was tagged already, tag was updated");
                break;
            default:
                Console.WriteLine("Classification Tag: Unexpected result: {0}", result);
                break;
        }
    }

    private static void Classify_GetTagsForFile(string sourcePath)
    {
        // Prints the metadata part and the classification part through their ToString output, each
        // under its own heading.
        var tags = CreateClassificator().GetTagsForFile(sourcePath, TagOptions.TagOptions_None);
        Console.WriteLine("Metadata Tags:");
        Console.WriteLine(tags.MetadataTags.ToString());
        Console.WriteLine("Classification Tag:");
        Console.WriteLine(tags.ClassificationTag.ToString());
    }

    private static void Classify_RemoveTagsFromFile(string sourcePath, string targetPath)
    {
        // The source is left as it is. The returned object's FileId is the only value printed.
        var tags = CreateClassificator().RemoveTagsFromFile(sourcePath, targetPath, TagOptions.TagOptions_None);
        Console.WriteLine("AlrelixFileId: {0}", tags.FileId);
    }
}
}
