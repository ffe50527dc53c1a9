/*
 * Client for the Issuu REST API that lists an account's public documents and its folders. Each
 * public method sends one signed GET request and loads the XML reply. Every child element of
 * /rsp/result then becomes an IssuuDoc or IssuuFolder, filled from its attributes. The signature
 * is an MD5 hex digest of the secret followed by the query parameter names and values, built from
 * the same values the URL builders put in the query. GetDoc has no lookup of its own: it fetches
 * the full public list and picks the entry by id.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using umbraco.BusinessLogic;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu {
    public class IssuuService {
        /// <summary>
        /// Ends with "?" so the builders can append parameters directly.
        /// </summary>
        private string IssuuUrl = "http://api.issuu.com/1_0?";

        public IssuuService(string apikey, string apisecret) {
            APIKey = apikey;
            APISecret = apisecret;
        }

        /// <summary>
        /// Sends the same list request as GetDocs, so only documents in the public list can be
        /// found.
        /// </summary>
        public IssuuDoc GetDoc(string id) {
            string DocUrl = BuildIssuuDocumentUrl();
            HttpWebRequest request = WebRequest.Create(DocUrl) as HttpWebRequest;

            XPathDocument doc;
            // XPathDocument reads the whole stream while it is built, so the navigator below still
            // works after the response is closed.
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader stmReader = new StreamReader(response.GetResponseStream());
                doc = new XPathDocument(stmReader);
            }
            XPathNavigator nav = doc.CreateNavigator();
            // Selects children of result whose documentId attribute equals id; only the first
            // match is read.
            XPathNodeIterator ni = nav.Select("/rsp/result/child::* [@documentId = '" + id.ToString() + "']");
            // An unknown id matches no document and gives null.
            if (!ni.MoveNext())
                return null;
            // GetAttribute gives an empty string for a missing attribute, so absent fields come
            // through as "" rather than null.
            IssuuDoc IssuuDoc = new IssuuDoc {
                Access = ni.Current.GetAttribute("access", ""),
                Description = ni.Current.GetAttribute("description", ""),
                DocumentId = ni.Current.GetAttribute("documentId", ""),
                Folders = CreateList(ni.Current.SelectDescendants("folder", "", false), "id"),
                Name = ni.Current.GetAttribute("name", ""),
                OrgDocName = ni.Current.GetAttribute("orgDocName", ""),
                OrgDocType = ni.Current.GetAttribute("orgDocType", ""),
                Origin = ni.Current.GetAttribute("origin", ""),
                PageCount = ni.Current.GetAttribute("pageCount", ""),
                PublishDate = ni.Current.GetAttribute("publishDate", ""),
                State = ni.Current.GetAttribute("state", ""),
                Tags = CreateList(ni.Current.SelectDescendants("tag", "", false), "value"),
                Title = ni.Current.GetAttribute("title", ""),
                Type = ni.Current.GetAttribute("type", ""),
                Username = ni.Current.GetAttribute("username", ""),
                ViewCount = ni.Current.GetAttribute("viewCount", "")
            };

            return IssuuDoc;
        }
        
        public Collection<IssuuDoc> GetDocs() {
            Collection<IssuuDoc> docs = new Collection<IssuuDoc>();
            
            string DocUrl = BuildIssuuDocumentUrl();
            HttpWebRequest request = WebRequest.Create(DocUrl) as HttpWebRequest;

            XPathDocument doc;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader stmReader = new StreamReader(response.GetResponseStream());
                doc = new XPathDocument(stmReader);
            }
            XPathNavigator nav = doc.CreateNavigator();
            // One IssuuDoc is made per child element of result; a reply with no children gives an
            // empty collection.
            XPathNodeIterator ni = nav.Select("/rsp/result/child::*");
            while (ni.MoveNext()) {
                IssuuDoc IssuuDoc = new IssuuDoc {
                    Access = ni.Current.GetAttribute("access", ""),
                    Description = ni.Current.GetAttribute("description", ""),
                    DocumentId = ni.Current.GetAttribute("documentId", ""),
                    Folders = CreateList(ni.Current.SelectDescendants("folder", "", false), "id"),
                    Name = ni.Current.GetAttribute("name", ""),
                    OrgDocName = ni.Current.GetAttribute("orgDocName", ""),
                    OrgDocType = ni.Current.GetAttribute("orgDocType", ""),
                    Origin = ni.Current.GetAttribute("origin", ""),
                    PageCount = ni.Current.GetAttribute("pageCount", ""),
                    PublishDate = ni.Current.GetAttribute("publishDate", ""),
                    State = ni.Current.GetAttribute("state", ""),
                    Tags = CreateList(ni.Current.SelectDescendants("tag", "", false), "value"),
                    Title = ni.Current.GetAttribute("title", ""),
                    Type = ni.Current.GetAttribute("type", ""),
                    Username = ni.Current.GetAttribute("username", ""),
                    ViewCount = ni.Current.GetAttribute("viewCount", "")
                };

                docs.Add(IssuuDoc);
            }

            return docs;
        }

        public Collection<IssuuFolder> GetFolders() {
            Collection<IssuuFolder> flds = new Collection<IssuuFolder>();

            string FolderUrl = BuildIssuuFolderUrl();
            HttpWebRequest request = WebRequest.Create(FolderUrl) as HttpWebRequest;

            XPathDocument doc;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse) {
                StreamReader stmReader = new StreamReader(response.GetResponseStream());
                doc = new XPathDocument(stmReader);
            }
            XPathNavigator nav = doc.CreateNavigator();
            XPathNodeIterator ni = nav.Select("/rsp/result/child::*");
            while (ni.MoveNext()) {
                IssuuFolder IssuuFolder = new IssuuFolder {
                    FolderId = ni.Current.GetAttribute("folderId", ""),
                    Created = ni.Current.GetAttribute("created", ""),
                    Description = ni.Current.GetAttribute("description", ""),
                    Items = Convert.ToInt32(ni.Current.GetAttribute("items", "")),
                    Name = ni.Current.GetAttribute("name", ""),
                    Username = ni.Current.GetAttribute("username", "")
                };

                flds.Add(IssuuFolder);
            }

            return flds;
        }

        private string BuildIssuuDocumentUrl() {
            // The access, action and format values sent here are the same ones passed to
            // CreateSignature, which hashes them, so changing one side without the other makes the
            // query and its signature disagree.
            return IssuuUrl + "action=issuu.documents.list" + "&apiKey=" + APIKey + "&access=public" + "&format=xml&signature=" + CreateSignature("public", "issuu.documents.list", "xml");
        }

        private string BuildIssuuFolderUrl() {
            // The folder list sends no access parameter, so an empty access is passed to leave it
            // out of the signature too.
            return IssuuUrl + "action=issuu.folders.list&apiKey=" + APIKey + "&format=xml&signature=" + CreateSignature(string.Empty, "issuu.folders.list", "xml");
        }

        /// <summary>
        /// Concatenates the secret and then each parameter name followed by its value, with the
        /// names in sorted order. With access "public", action "issuu.documents.list" and format
        /// "xml", the input is the secret, then "accesspublicactionissuu.documents.listapiKey",
        /// then the key, then "formatxml".
        /// </summary>
        private string CreateSignature(string access, string action, string format)
        {
            string SignatureString;
            if (String.IsNullOrEmpty(access)) 
                SignatureString = APISecret + "action" + action + "apiKey" + APIKey + "format" + format;
            else 
                SignatureString = APISecret + "access" + access + "action" + action + "apiKey" + APIKey + "format" + format;

            return CalculateMD5Hash(SignatureString);
        }

        /// <summary>
        /// Hashes the ASCII bytes of input, where any non-ASCII character becomes '?'. Each of the
        /// 16 hash bytes is written as two hex digits, giving 32 lowercase characters.
        /// </summary>
        public static string CalculateMD5Hash(string input) {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++) {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString().ToLower();
        }

        /// <summary>
        /// Returns one entry per node, with "" where the attribute is missing, and an empty list
        /// rather than null when no node matches, so Tags and Folders from this service are never
        /// null.
        /// </summary>
        private static List<string> CreateList(XPathNodeIterator iterator, string attributeName) {
            List<string> list = new List<string>();
            while (iterator.MoveNext()) {
                list.Add(iterator.Current.GetAttribute(attributeName, ""));
            }
            return list;
        }

        /// <summary>
        /// Set once in the constructor and read by the URL and signature builders.
        /// </summary>
        private String APIKey { get; set; }
        private String APISecret { get; set; }

        public enum ResponseParamsFolderTypes {
            FolderId,
            Username,
            Name,
            Description,
            Items,
            Created
        }
        public enum ResponseParamsTypes {
            Username,
            Name,
            documentId,
            Title,
            Access,
            State,
            ErrorCode,
            Category,
            Type,
            OrgDocType,
            OrgDocName,
            Origin,
            Language,
            PageCount,
            PublishDate,
            Description,
            Tags,
            Warnings,
            Folders
        }

        /// <summary>
        /// Every value is the raw attribute text from the reply, so counts and the publish date
        /// stay strings.
        /// </summary>
        public class IssuuDoc {
            public String Access { get; set; }
            public String Description { get; set; }
            public String DocumentId { get; set; }
            public List<String> Folders { get; set; }
            public String Name { get; set; }
            public String OrgDocName { get; set; }
            public String OrgDocType { get; set; }
            public String Origin { get; set; }
            public String PageCount { get; set; }
            public String PublishDate { get; set; }
            public String State { get; set; }
            public List<String> Tags { get; set; }
            public String Title { get; set; }
            public String Type { get; set; }
            public String Username { get; set; }
            public String ViewCount { get; set; }
        }

        /// <summary>
        /// Items is the only field parsed to a number, and it decides whether the picker shows the
        /// folder as expandable.
        /// </summary>
        public class IssuuFolder {
            public String FolderId { get; set; }
            public String Username { get; set; }
            public String Name { get; set; }
            public String Description { get; set; }
            public int Items { get; set; }
            public String Created { get; set; }
        }
    }
}
