/*
 * Checks the TwitPic provider and its template functions against ApiServer, using alice's images
 * from its data. Each test calls Api.Use first so requests reach that server. The template test
 * saves settings under ids 31 and 32 for the functions to load.
 */
using System.Linq;
using System.Xml.XPath;
using ObviLor.UmbExt.UniversalMediaPicker.Configuration;
using Our.Umbraco.UniversalMediaPicker.Providers.TwitPic;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 2 and 3: picking a TwitPic image and showing it in a template.
    /// </summary>
    public class TwitPicTests
    {
        private const string AliceConfig = "{\"Username\":\"alice\"}";

        [Fact]
        public void PicksTheConfiguredUsersImages()
        {
            Api.Use();
            TwitPicProvider provider = new TwitPicProvider(AliceConfig);

            var items = provider.GetMediaItems("-1");
            Assert.Equal(new[] { "a1b2c3", "d4e5f6", "g7h8i9" }, items.Select(i => i.Id));
            // Long messages are cut and end in three dots, and an image without a message is
            // titled by its timestamp.
            Assert.Equal("Sunrise over the harbour this mo...", items[0].Title);
            Assert.Equal("Lighthouse at noon", items[1].Title);
            Assert.Equal("2010-09-22 18:40:00", items[2].Title);
            Assert.Equal("http://twitpic.com/show/mini/d4e5f6", items[1].PreviewImageUrl);
            Assert.Equal("480", items[1].MetaData["Height"]);
            // Images have no children, so listing under an image id gives null, not an empty list.
            Assert.Null(provider.GetMediaItems("a1b2c3"));

            Assert.Equal("My cat", provider.GetMediaItemById("k1m2n3").Title);
            // An empty or unknown id gives an item with id -1 rather than null.
            Assert.Equal("-1", provider.GetMediaItemById("").Id);
            Assert.Equal("-1", provider.GetMediaItemById("unknown").Id);
        }

        [Fact]
        public void TemplateFunctionsUseTheDataTypesSettings()
        {
            Api.Use();
            new DataTypeConfiguration { Alias = "TwitPic", Config = AliceConfig }.Save(31);
            new DataTypeConfiguration { Alias = "Issuu", Config = "{}" }.Save(32);

            Assert.Equal("alice", TwitPicXsltExtension.GetUsername(31));
            // Id 32 holds Issuu settings, so GetProvider returns null for TwitPic and the username
            // comes back empty.
            Assert.Equal("", TwitPicXsltExtension.GetUsername(32));

            Assert.Equal("<a href='http://twitpic.com/d4e5f6' class='twitpic'><img src='http://twitpic.com/show/thumb/d4e5f6' alt='Lighthouse at noon' /></a>",
                TwitPicXsltExtension.GetHtml(31, "d4e5f6"));
            // With settings and an unknown id, the output equals that of the overload that takes
            // only the id.
            Assert.Equal(TwitPicXsltExtension.GetHtml("unknown"), TwitPicXsltExtension.GetHtml(31, "unknown"));

            XPathNavigator user = TwitPicXsltExtension.GetUser(31).Cast<XPathNavigator>().Single();
            Assert.Equal("3", user.SelectSingleNode("/user/photo_count").Value);
            // A username argument takes the place of the configured one.
            Assert.Equal("bob", TwitPicXsltExtension.GetUser(31, "bob").Cast<XPathNavigator>().Single().SelectSingleNode("/user/username").Value);
        }
    }
}
