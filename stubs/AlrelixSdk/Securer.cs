// Stand-in for the Alrelix SDK, which can't be had here: the securer. A secured file is an HTML
// page carrying the document's metadata as JSON and its content AES-256 encrypted; the policy
// server is played by a folder of JSON records, one per doc id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using GarbeRo;

namespace RenviTo
{
    public class Securer : ISecurer
    {
        private const string MetadataStart = "<script type=\"application/json\" id=\"alrelix-metadata\">";
        private const string MetadataEnd = "</script>";
        private const string ContentStart = "<pre id=\"alrelix-content\">";
        private const string ContentEnd = "</pre>";

        private readonly AlrelixSdkContext context;

        public Securer(AlrelixSdkContext context)
        {
            this.context = context;
        }

        public Array GetPolicies()
        {
            return context.Policies;
        }

        public ISecureFileResult SecureFile(string sourcePath, string targetPath, string clientDocId, string mappingTag)
        {
            SecureResult result = new SecureResult();
            File.WriteAllBytes(targetPath, Secure(File.ReadAllBytes(sourcePath), Path.GetFileName(sourcePath), clientDocId, mappingTag, result));
            return result;
        }

        public ISecureStreamResult SecureInputStream(object inputStream, string docName, string mappingTag, string clientDocId)
        {
            SecureResult result = new SecureResult();
            result.SecureStream = new InputIStream(new MemoryStream(Secure(ReadAll(inputStream), docName, clientDocId, mappingTag, result)));
            return result;
        }

        public void UnsecureFile(string sourcePath, string targetPath, string userName)
        {
            File.WriteAllBytes(targetPath, Unsecure(File.ReadAllBytes(sourcePath)));
        }

        public object UnsecureInputStream(object inputStream, string userName)
        {
            return new InputIStream(new MemoryStream(Unsecure(ReadAll(inputStream))));
        }

        public object RandomAccessSecureStream(object inputStream, string userName)
        {
            return new FullIStream(new MemoryStream(Unsecure(ReadAll(inputStream))));
        }

        public IDocMetadata GetMetadataForFile(string path)
        {
            return ReadMetadata(File.ReadAllText(path));
        }

        public IDocMetadata GetMetadataForStream(object inputStream)
        {
            return ReadMetadata(Encoding.UTF8.GetString(ReadAll(inputStream)));
        }

        public void GrantAccessForFile(string path, IAccessList accessList)
        {
            DocRecord record = LoadForFile(path);
            foreach (KeyValuePair<string, string> entry in (StringMap)accessList)
            {
                ResourceType type = entry.Key == "Everyone" ? ResourceType.ResourceType_Anonymous : entry.Key == "AuthenticatedUser" ? ResourceType.ResourceType_Domain : ResourceType.ResourceType_User;
                Apply(record, new AccessItem { ResourceType = type, ResourceName = entry.Key, PolicyId = entry.Value });
            }
            Save(record);
        }

        public void RevokeAccessForFile(string path, string[] userNames)
        {
            DocRecord record = LoadForFile(path);
            record.Access.RemoveAll(entry => userNames.Contains(entry.ResourceName));
            Save(record);
        }

        public void RevokeAllAccessForFile(string path)
        {
            DocRecord record = LoadForFile(path);
            record.Access.Clear();
            Save(record);
        }

        /// <summary>
        /// The policy ids of the user's own entries and of Everyone's and AuthenticatedUser's,
        /// comma-separated.
        /// </summary>
        public string GetDocPoliciesForUser(string docId, string userName)
        {
            string[] names = { userName, "Everyone", "AuthenticatedUser" };
            return string.Join(",", Load(docId).Access.Where(entry => names.Contains(entry.ResourceName)).Select(entry => entry.PolicyId).Distinct());
        }

        public Array GetKeyForDocId(string docId)
        {
            return Convert.FromHexString(Load(docId).Key);
        }

        public void ChangeAccess(IMap accessMap)
        {
            foreach (string docId in accessMap.GetKeys())
            {
                DocRecord record = Load(docId);
                foreach (AccessItem item in (Array)accessMap.Get(docId))
                {
                    Apply(record, item);
                }
                Save(record);
            }
        }

        public Array GetAllAccessForDocId(string docId)
        {
            return Load(docId).Access.ToArray<IDocAccessItem>();
        }

        public void ChangeOwner(string docId, string owner)
        {
            DocRecord record = Load(docId);
            record.Owner = owner;
            Save(record);
        }

        public void UpdateMappingTag(string docId, string mappingTag)
        {
            DocRecord record = Load(docId);
            record.mappingTag = mappingTag;
            Save(record);
        }

        public IDocDetails GetDocDetailsForDocId(string docId)
        {
            return Load(docId);
        }

        /// <summary>
        /// A grant replaces the entry of the same name, a revoke removes it.
        /// </summary>
        private static void Apply(DocRecord record, AccessItem item)
        {
            record.Access.RemoveAll(entry => entry.ResourceName == item.ResourceName);
            if (item.Action == ChangeAccessActionType.Grant_Access)
            {
                record.Access.Add(item);
            }
        }

        private byte[] Secure(byte[] plain, string docName, string clientDocId, string mappingTag, SecureResult result)
        {
            byte[] key = RandomNumberGenerator.GetBytes(32);
            DocRecord record = new DocRecord
            {
                DocId = Guid.NewGuid().ToString(),
                docName = docName,
                MimeType = MimeTypeOf(docName),
                ServerUrl = context.ServerUrl,
                Tenant = context.Tenant,
                clientDocId = clientDocId,
                mappingTag = mappingTag,
                Key = Convert.ToHexStringLower(key),
                Owner = Environment.UserName
            };
            Save(record);
            result.DocId = record.DocId;
            result.DocKey = record.Key;
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                string content = Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(plain, aes.IV)).ToArray());
                string metadata = JsonSerializer.Serialize(new { record.DocId, record.docName, record.MimeType, record.ServerUrl, record.Tenant }, JsonSerializerOptions.Web);
                return Encoding.UTF8.GetBytes("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(docName) + "</title></head>\n<body>\n<p>This document is secured.</p>\n"
                    + MetadataStart + metadata + MetadataEnd + "\n" + ContentStart + content + ContentEnd + "\n</body>\n</html>\n");
            }
        }

        private byte[] Unsecure(byte[] secured)
        {
            string text = Encoding.UTF8.GetString(secured);
            DocRecord metadata = ReadMetadata(text) ?? throw new Exception("not a secure file");
            byte[] content = Convert.FromBase64String(Between(text, ContentStart, ContentEnd));
            using (Aes aes = Aes.Create())
            {
                aes.Key = Convert.FromHexString(Load(metadata.DocId).Key);
                return aes.DecryptCbc(content.AsSpan(16), content.AsSpan(0, 16));
            }
        }

        /// <summary>
        /// The metadata of a secured file, or null for any other file.
        /// </summary>
        private static DocRecord ReadMetadata(string text)
        {
            string metadata = Between(text, MetadataStart, MetadataEnd);
            return metadata == null ? null : JsonSerializer.Deserialize<DocRecord>(metadata, JsonSerializerOptions.Web);
        }

        private static string Between(string text, string start, string end)
        {
            int from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0)
            {
                return null;
            }
            from += start.Length;
            return text.Substring(from, text.IndexOf(end, from, StringComparison.Ordinal) - from);
        }

        private static byte[] ReadAll(object inputStream)
        {
            MemoryStream buffer = new MemoryStream();
            new InputStreamOnIStream((IStream)inputStream).CopyTo(buffer);
            return buffer.ToArray();
        }

        private static string MimeTypeOf(string docName)
        {
            switch (Path.GetExtension(docName).ToLowerInvariant())
            {
                case ".txt":
                    return "text/plain";
                case ".html":
                case ".htm":
                    return "text/html";
                case ".pdf":
                    return "application/pdf";
                case ".docx":
                    return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                default:
                    return "application/octet-stream";
            }
        }

        private DocRecord LoadForFile(string path)
        {
            IDocMetadata metadata = GetMetadataForFile(path) ?? throw new Exception("'" + path + "' is not a secure file");
            return Load(metadata.DocId);
        }

        private string RecordPath(string docId)
        {
            return Path.Combine(context.StorePath, docId + ".json");
        }

        private DocRecord Load(string docId)
        {
            if (!File.Exists(RecordPath(docId)))
            {
                throw new Exception("unknown doc id: " + docId);
            }
            return JsonSerializer.Deserialize<DocRecord>(File.ReadAllText(RecordPath(docId)), JsonSerializerOptions.Web);
        }

        private void Save(DocRecord record)
        {
            Directory.CreateDirectory(context.StorePath);
            File.WriteAllText(RecordPath(record.DocId), JsonSerializer.Serialize(record, JsonSerializerOptions.Web));
        }
    }
}
