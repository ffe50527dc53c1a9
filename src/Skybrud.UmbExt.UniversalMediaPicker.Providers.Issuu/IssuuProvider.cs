/*
 * Plugs Issuu into the media picker as a two-level tree. GetMediaItems reads the parent id: "-1"
 * yields the account's folders with ids prefixed "fldr:", plus a fixed "all:-1" node. A "fldr:" id
 * yields the public documents whose folder list holds that folder, and an "all:" id yields every
 * public document. Each service call builds a new IssuuService from the key and secret parsed in
 * the string constructor, so those methods rely on that constructor having run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Xml.XPath;
using ObviLor.UmbExt.UniversalMediaPicker;
using ObviLor.UmbExt.UniversalMediaPicker.Configuration;
using ObviLor.UmbExt.UniversalMediaPicker.Extensions;
using ObviLor.UmbExt.UniversalMediaPicker.Interfaces;
using ObviLor.UmbExt.UniversalMediaPicker.Providers;

namespace Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu {
    public class IssuuProvider : AbstractProvider {

        /// <summary>
        /// Parsed copy of the JSON settings; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private IssuuConfig config;
        private IConfigControl configControl;
        private ICreateControl createControl;

        public IssuuProvider() { }

        public IssuuProvider(string config)
            : base(config) {
            this.config = config.DeserializeJsonTo<IssuuConfig>();
        }

        public override string Alias {
            get {
                return "Issuu";
            }
        }

        public override IConfigControl ConfigControl {
            get {
                // Created once on first use and reused for later reads.
                if (configControl == null) {
                    configControl = new IssuuConfigControl(this, this.Config);
                }

                return configControl;
            }
        }

        public override ICreateControl CreateControl {
            get {
                return createControl;
            }
        }


        public override IList<MediaItem> GetMediaItems(string parentId) {
            List<MediaItem> docs = new List<MediaItem>();
            if (parentId == "-1") {
                IssuuService issuuService = new IssuuService(config.IssuuApiKey, config.IssuuApiSecret);
                System.Collections.ObjectModel.Collection<IssuuService.IssuuFolder> fldrs = issuuService.GetFolders();
                foreach (IssuuService.IssuuFolder fldr in fldrs) {
                    MediaItem fldritem = fldr.ToMediaItem();
                    // The prefix lets the next GetMediaItems call for this node take the folder
                    // branch.
                    fldritem.Id = "fldr:" + fldritem.Id;
                    docs.Add(fldritem);
                }
                // Fixed node whose id routes to the branch that lists all public documents.
                MediaItem all = new MediaItem {
                    Id = "all:-1",
                    Title = "Public (All)",
                    Icon = "folder.gif",
                    HasChildren = true,
                    Selectable = false
                };

                docs.Add(all);
            }
            else if (parentId.StartsWith("fldr:")) {
                IssuuService issuuService = new IssuuService(config.IssuuApiKey, config.IssuuApiSecret);
                // Folder contents are found by fetching the whole public document list and
                // filtering it here.
                System.Collections.ObjectModel.Collection<IssuuService.IssuuDoc> rootdocs = issuuService.GetDocs();
                foreach (IssuuService.IssuuDoc doc in rootdocs) {
                    // For "fldr:abc" the split gives "abc", which is matched against each
                    // document's folder ids.
                    if (doc.Folders.Contains(parentId.Split(':')[1]))
                        docs.Add(doc.ToMediaItem());
                }
            }
            else if (parentId.StartsWith("all:")) {
                IssuuService issuuService = new IssuuService(config.IssuuApiKey, config.IssuuApiSecret);
                System.Collections.ObjectModel.Collection<IssuuService.IssuuDoc> rootdocs = issuuService.GetDocs();
                foreach (IssuuService.IssuuDoc doc in rootdocs) {
                    docs.Add(doc.ToMediaItem());
                }
            }

            // Any other parent id, such as a plain document id, falls through and yields an empty
            // list.
            return docs;
        }

        public override MediaItem GetMediaItemById(string id) {
            IssuuService issuuService = new IssuuService(config.IssuuApiKey, config.IssuuApiSecret);
            // GetDoc gives null for an id that is not found, and so does this.
            IssuuService.IssuuDoc doc = issuuService.GetDoc(id);
            return doc != null ? doc.ToMediaItem() : null;
        }

        /// <summary>
        /// Returns the unmapped service result for callers that need every document field, such as
        /// the XSLT extensions.
        /// </summary>
        public IssuuService.IssuuDoc GetIssuuDocument(string id) {
            IssuuService issuuService = new IssuuService(config.IssuuApiKey, config.IssuuApiSecret);
            return issuuService.GetDoc(id);
        }

        public Collection<IssuuService.IssuuDoc> GetIssuuDocuments() {
            IssuuService issuuService = new IssuuService(config.IssuuApiKey, config.IssuuApiSecret);
            return issuuService.GetDocs();
        }
    }
}
