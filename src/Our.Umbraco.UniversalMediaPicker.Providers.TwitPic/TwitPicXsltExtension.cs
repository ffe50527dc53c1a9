/*
 * Exposes TwitPic lookups as static methods for XSLT, each finding the provider configured for a
 * data type id before calling its service. When the provider or response is missing, the HTML
 * methods fall back to markup built from the id alone, and the others return null or an empty
 * string.
 */
using System.Linq;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using ObviLor.UmbExt.UniversalMediaPicker.Xslt;
using Our.Umbraco.UniversalMediaPicker.Providers.TwitPic.Model;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic {
  public class TwitPicXsltExtension : AbstractXsltExtension {

    /// <summary>
    /// This doesn't require an API request.
    /// </summary>
    public static string GetHtml(string twitPicId) {
      // The fixed Message becomes the alt text, since no real caption is fetched.
      var image = new TwitPicImage { ShortId = twitPicId, Message = "TwitPic" };
      return image.ToString();
    }

    public static string GetHtml(int dtdid, string twitPicId) {
      var provider = AbstractXsltExtension.GetProvider<TwitPicProvider>(dtdid);
      if(provider != null) {
        var image = provider.Service.GetImage(twitPicId);
        if(image != null) {
          return image.ToString();
        }
      }
      return GetHtml(twitPicId);
    }

    public static XPathNodeIterator GetUser(int dtdid) {
      // A null username makes the service use the configured username.
      return GetUser(dtdid, null);
    }

    public static XPathNodeIterator GetUser(int dtdid, string username) {
      var provider = AbstractXsltExtension.GetProvider<TwitPicProvider>(dtdid);
      if(provider != null) {
        return GetUser(provider, username);
      }
      return null;
    }

    private static XPathNodeIterator GetUser(TwitPicProvider provider, string username) {
      if(provider != null) {
        var reader = provider.Service.GetUserXml(username);
        if(reader != null) {
          using(reader) {
            // The document is fully loaded before the reader is disposed, so the returned iterator
            // over the root node still works.
            return reader.ToXPathNavigator().Select("/");
          }
        }
      }
      return null;
    }

    public static string GetUsername(int dtdid) {
      var provider = AbstractXsltExtension.GetProvider<TwitPicProvider>(dtdid);
      if(provider != null) {
        return provider.Service.GetUsername();
      }
      return string.Empty;
    }

  }

}
