/*
 * Maps Issuu service results onto picker MediaItems and joins string lists for XSLT output. A
 * document becomes a selectable leaf with a thumbnail URL built from its id, and its fields are
 * copied into MetaData. A folder becomes a node that cannot be selected and only expands when it
 * holds items.
 */
using System.Text;
using ObviLor.UmbExt.UniversalMediaPicker;
using System.Collections.Generic;
using System;


namespace Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu {

    public static class IssuuExtensions {

        public static MediaItem ToMediaItem(this IssuuService.IssuuDoc doc) {
            // The preview URL points at the small first-page thumbnail under the document id.
            MediaItem media = new MediaItem {
                Id = doc.DocumentId,
                Title = doc.Title,
                Icon = "mediaIssuu.gif",
                HasChildren = false,
                PreviewImageUrl = "http://image.issuu.com/" + doc.DocumentId + "/jpg/page_1_thumb_small.jpg",
                Selectable = true
            };

            media.MetaData.Add("Description", doc.Description);
            media.MetaData.Add("Original Document Name", doc.OrgDocName);
            media.MetaData.Add("Original Document Type", doc.OrgDocType);
            media.MetaData.Add("Page Count", doc.PageCount);
            // Tags and Folders are each joined with ", " into one value, so ["a","b"] gives "a,
            // b".
            media.MetaData.Add("Tags", String.Join(", ", doc.Tags.ToArray()));
            media.MetaData.Add("State", doc.State);
            media.MetaData.Add("Folders", String.Join(", ", doc.Folders.ToArray()));
            media.MetaData.Add("View Count", doc.ViewCount);

            return media;
        }

        public static MediaItem ToMediaItem(this IssuuService.IssuuFolder fldr) {
            // A folder with zero items gets HasChildren false, so the picker offers nothing to
            // expand.
            MediaItem folder = new MediaItem {
                Id = fldr.FolderId,
                Title = fldr.Name,
                Icon = "folder.gif",
                HasChildren = fldr.Items > 0,
                PreviewImageUrl = "",
                Selectable = false
            };

            return folder;
        }

        /// <summary>
        /// Each entry gets ", " plus a line break (Environment.NewLine); the last separator is cut.
        /// An empty list returns an empty string.
        /// </summary>
        public static string ListToString(this List<string> list) {
            int separatorLength = ", ".Length + Environment.NewLine.Length;
            StringBuilder sb = new StringBuilder();
            foreach (string s in list) {
                sb.AppendLine(s + ", ");
            }

            // Any non-empty list leaves at least one full separator in the builder, so this branch
            // only returns for an empty list.
            if (sb.Length < separatorLength)
                return sb.ToString();
            
            // With NewLine "\r\n", ["a","b"] builds "a, \r\nb, \r\n" (10 chars), and cutting the
            // last 4 gives "a, \r\nb".
            return sb.ToString().Substring(0, sb.ToString().Length - separatorLength);
        }
    }
}
