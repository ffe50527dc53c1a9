/*
 * Checks the Issuu provider and its template functions against ApiServer and its shipped data.
 * Each test but the last calls Api.Use first so requests reach that server; the last points the
 * proxy at a closed port to force a failure. The template tests first save a DataTypeConfiguration
 * under their own id, since the functions load the provider from the settings saved under the id
 * they are given.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.XPath;
using ObviLor.UmbExt.UniversalMediaPicker.Configuration;
using Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 5 and 6: picking an Issuu document and showing it in a template.
    /// </summary>
    public class IssuuTests
    {
        /// <summary>
        /// The server signs with the account's secret, so a different secret fails every request,
        /// as WrongSecretGivesNoDocuments shows.
        /// </summary>
        private const string SampleConfig = "{\"IssuuApiKey\":\"samplekey\",\"IssuuApiSecret\":\"samplesecret\"}";

        [Fact]
        public void PicksFoldersAndPublicDocuments()
        {
            Api.Use();
            IssuuProvider provider = new IssuuProvider(SampleConfig);

            var root = provider.GetMediaItems("-1");
            // The root holds folders with fldr:-prefixed ids, then an all:-1 entry. None of them
            // is selectable; they only open to list documents.
            Assert.Equal(new[] { "fldr:f-news", "fldr:f-sport", "all:-1" }, root.Select(i => i.Id));
            Assert.True(root.All(i => i.HasChildren && !i.Selectable));
            Assert.Equal(new[] { "100921-harbour" }, provider.GetMediaItems("fldr:f-news").Select(i => i.Id));
            Assert.Equal(new[] { "100921-harbour", "100914-cup" }, provider.GetMediaItems("all:-1").Select(i => i.Id));

            var item = provider.GetMediaItemById("100921-harbour");
            Assert.Equal("Harbour Weekly 38", item.Title);
            Assert.Equal("http://image.issuu.com/100921-harbour/jpg/page_1_thumb_small.jpg", item.PreviewImageUrl);
            // The picker's metadata joins a document's folder ids with a comma and a space.
            Assert.Equal("f-news, f-sport", item.MetaData["Folders"]);
        }

        [Fact]
        public void WrongSecretGivesNoDocuments()
        {
            Api.Use();
            IssuuProvider provider = new IssuuProvider("{\"IssuuApiKey\":\"samplekey\",\"IssuuApiSecret\":\"wrong\"}");
            // The server answers a bad signature with stat="fail", and the provider turns that
            // into an empty list, not an exception.
            Assert.Empty(provider.GetMediaItems("all:-1"));
        }

        [Fact]
        public void TemplateFunctionsUseTheDataTypesSettings()
        {
            Api.Use();
            new DataTypeConfiguration { Alias = "Issuu", Config = SampleConfig }.Save(61);

            XPathNavigator document = IssuuXsltExtensions.GetDocument(61, "100921-harbour").Cast<XPathNavigator>().Single();
            Assert.Equal("Harbour Weekly 38", document.SelectSingleNode("Title").Value);
            // Template values join with a comma, a space and a line break, unlike the picker's
            // Folders metadata.
            Assert.Equal("news, " + Environment.NewLine + "sport", document.SelectSingleNode("Tags").Value);
            Assert.Equal("f-news, " + Environment.NewLine + "f-sport", document.SelectSingleNode("Folders").Value);
            Assert.Equal("310", document.SelectSingleNode("ViewCount").Value);
            // An unknown id still gives one node, but with no child elements.
            Assert.Empty(IssuuXsltExtensions.GetDocument(61, "unknown").Cast<XPathNavigator>().Single().Select("*").Cast<XPathNavigator>());

            XPathNavigator documents = IssuuXsltExtensions.GetPublicDocuments(61).Cast<XPathNavigator>().Single();
            Assert.Equal(new[] { "100921-harbour", "100914-cup" }, documents.Select("Document/Id").Cast<XPathNavigator>().Select(n => n.Value));

            string embed = IssuuXsltExtensions.GetEmbedCode(61, "100914-cup", "600px", "400px");
            Assert.Contains("<object style=\"width:600px;height:400px\">", embed);
            // The title is URL-escaped first ("&" becomes %26), and the parameter separators are
            // then HTML-encoded as &amp;.
            Assert.Contains("documentId=100914-cup&amp;docName=&amp;username=&amp;loadingInfoText=Cup%20Final%20%26%20Fans&amp;", embed);
            // For this id the function gives an empty string instead of markup.
            Assert.Equal("", IssuuXsltExtensions.GetEmbedCode(61, "100901-draft", "600px", "400px"));
        }

        [Fact]
        public void TemplateFunctionReturnsFailureAsXml()
        {
            new DataTypeConfiguration { Alias = "Issuu", Config = SampleConfig }.Save(62);
            // Opening a listener on a free port and stopping it at once leaves the proxy pointing
            // at a port that refuses connections, so the request fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/");
            closed.Stop();

            // The failure comes back as a single element named error holding a message, instead of
            // an exception thrown into the template.
            XPathNavigator error = IssuuXsltExtensions.GetDocument(62, "100921-harbour").Cast<XPathNavigator>().Single();
            Assert.Equal("error", error.Name);
            Assert.NotEmpty(error.Value);
        }
    }
}
