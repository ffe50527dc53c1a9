/*
 * XSLT extension functions that expose Issuu documents to Umbraco templates. Each one looks up the
 * Issuu provider configured for a data type definition, builds a new provider from that provider's
 * settings string, and asks the service for data. GetDocument and GetPublicDocuments wrap the
 * result in Document or Documents XML and return any exception as XML. GetEmbedCode returns Flash
 * embed markup as a string and lets exceptions escape.
 */
using System.Xml;
using System.Xml.XPath;
using umbraco;
using ObviLor.UmbExt.UniversalMediaPicker;
using ObviLor.UmbExt.UniversalMediaPicker.Extensions;
using ObviLor.UmbExt.UniversalMediaPicker.Xslt;

namespace Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu {
    public class IssuuXsltExtensions : AbstractXsltExtension {
        // Use this method in a XSLT to get a single Issuu document
        public static XPathNodeIterator GetDocument(int dataTypeDefinitionId, string issuuDocId)
        {
            IssuuProvider provider = GetProvider<IssuuProvider>(dataTypeDefinitionId);
            // Building from Config runs the string constructor, which parses the key and secret
            // that the service calls need.
            IssuuProvider dataProvider = new IssuuProvider(provider.Config);

            // The provider lookup above sits outside this try, so a failure there reaches the
            // caller as an exception.
            try
            {
                IssuuService.IssuuDoc doc = dataProvider.GetIssuuDocument(issuuDocId);

                XmlDocument xDoc = new XmlDocument();
                // The root is created even when the document is not found, so the template then
                // gets one empty Document element.
                XmlNode xIssuuDoc = xmlHelper.addTextNode(xDoc, "Document", "");

                if (doc != null)
                {
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Id", doc.DocumentId));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Access", doc.Access));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Description", doc.Description));
                    // Folder ids and tags are joined by ListToString, with ", " and a line break
                    // between entries.
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Folders", doc.Folders.ListToString()));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Name", doc.Name));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "OrgDocName", doc.OrgDocName));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "OrgDocType", doc.OrgDocType));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Origin", doc.Origin));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "PageCount", doc.PageCount));
                    // The element is named "Publishdate" with a lower-case d, so templates must
                    // use that spelling.
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Publishdate", doc.PublishDate));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "State", doc.State));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Tags", doc.Tags.ListToString()));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Title", doc.Title));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Type", doc.Type));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Username", doc.Username));
                    xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "ViewCount", doc.ViewCount));
                }

                xDoc.AppendChild(xIssuuDoc);

                return xDoc.CreateNavigator().Select("/Document");
            }
            catch (System.Exception ex)
            {
                // Any failure in the service call or the XML building comes back as an XML node
                // set instead of an exception.
                return ex.ToXPathNodeIterator();
            }
        }


        // Use this method in a XSLT to get public Issuu documents
        public static XPathNodeIterator GetPublicDocuments(int dataTypeDefinitionId)
        {
            IssuuProvider provider = GetProvider<IssuuProvider>(dataTypeDefinitionId);
            IssuuProvider dataProvider = new IssuuProvider(provider.Config);

            try
            {
                System.Collections.ObjectModel.Collection<IssuuService.IssuuDoc> docs = dataProvider.GetIssuuDocuments();

                XmlDocument xDoc = new XmlDocument();
                XmlNode xIssuuDocs = xmlHelper.addTextNode(xDoc, "Documents", "");

                if (docs != null)
                {
                    // Each document becomes one Document child of Documents; unlike GetDocument,
                    // no Folders or Tags elements are written.
                    foreach (IssuuService.IssuuDoc doc in docs)
                    {
                        XmlNode xIssuuDoc = xmlHelper.addTextNode(xDoc, "Document", "");
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Id", doc.DocumentId));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Access", doc.Access));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Description", doc.Description));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Name", doc.Name));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "OrgDocName", doc.OrgDocName));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "OrgDocType", doc.OrgDocType));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Origin", doc.Origin));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "PageCount", doc.PageCount));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Publishdate", doc.PublishDate));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "State", doc.State));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Title", doc.Title));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Type", doc.Type));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "Username", doc.Username));
                        xIssuuDoc.AppendChild(xmlHelper.addTextNode(xDoc, "ViewCount", doc.ViewCount));
                        xIssuuDocs.AppendChild(xIssuuDoc);
                    }


                }

                xDoc.AppendChild(xIssuuDocs);

                // Iterator over the single Documents root; an empty list gives a Documents element
                // with no children.
                return xDoc.CreateNavigator().Select("/Documents");
            }
            catch (System.Exception ex)
            {
                return ex.ToXPathNodeIterator();
            }
        }

        // Use this method in a XSLT to get the embed code for a specific document
        public static string GetEmbedCode(int dataTypeDefinitionId, string issuuDocId, string width, string height)
        {
            // There is no try here, so lookup or service errors reach the template as exceptions.
            IssuuProvider provider = GetProvider<IssuuProvider>(dataTypeDefinitionId);
            System.Text.StringBuilder embedCode = new System.Text.StringBuilder();
            // Costs one request for the whole public list, and a document outside that list is
            // treated as not found.
            MediaItem media = provider.GetMediaItemById(issuuDocId);
            // A document that is not found, such as a private or deleted one, gives no markup.
            if (media == null)
                return string.Empty;
            // Width and height go into the style text unchanged apart from attribute encoding, so
            // a value such as "500px" yields "width:500px".
            string styleWidth = System.Web.HttpUtility.HtmlAttributeEncode(width);
            string styleHeight = System.Web.HttpUtility.HtmlAttributeEncode(height);
            // The id and title sit in a query string inside an attribute, so they are URL-escaped
            // and then attribute-encoded: "A & B" becomes "A%20%26%20B", which attribute encoding
            // then leaves as it is.
            string mediaId = System.Web.HttpUtility.HtmlAttributeEncode(System.Uri.EscapeDataString(media.Id ?? string.Empty));
            string mediaTitle = System.Web.HttpUtility.HtmlAttributeEncode(System.Uri.EscapeDataString(media.Title ?? string.Empty));
            embedCode.AppendLine("<object style=\"width:" + styleWidth + ";height:" + styleHeight + "\">");
            // Inside the attribute the query separators are written as "&amp;", which the browser
            // reads as "&".
            embedCode.AppendLine(" <param name=\"movie\" value=\"http://static.issuu.com/webembed/viewers/style1/v1/IssuuViewer.swf?mode=embed&amp;layout=http%3A%2F%2Fskin.issuu.com%2Fv%2Fcolor%2Flayout.xml&amp;backgroundColor=FFFFFF&amp;showFlipBtn=true&amp;documentId=" + mediaId + "&amp;docName=&amp;username=&amp;loadingInfoText=" + mediaTitle + "&amp;et=1285139195165&amp;er=55\" />");
            embedCode.AppendLine(" <param name=\"allowfullscreen\" value=\"true\"/>");
            embedCode.AppendLine(" <param name=\"menu\" value=\"false\"/>");
            // The embed element repeats the player URL and passes the same query as flashvars, so
            // both elements carry the same settings.
            embedCode.AppendLine(" <embed src=\"http://static.issuu.com/webembed/viewers/style1/v1/IssuuViewer.swf\" type=\"application/x-shockwave-flash\" allowfullscreen=\"true\" menu=\"false\" style=\"width:" + styleWidth + ";height:" + styleHeight + "\" flashvars=\"mode=embed&amp;layout=http%3A%2F%2Fskin.issuu.com%2Fv%2Fcolor%2Flayout.xml&amp;backgroundColor=FFFFFF&amp;showFlipBtn=true&amp;documentId=" + mediaId + "&amp;docName=&amp;username=&amp;loadingInfoText=" + mediaTitle + "&amp;et=1285139195165&amp;er=55\" />");
            embedCode.AppendLine("</object>");
            
            return embedCode.ToString();
        }
    }
}
