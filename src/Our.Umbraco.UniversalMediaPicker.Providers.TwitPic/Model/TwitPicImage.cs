/*
 * Represents one TwitPic image as read by XmlSerializer from an image element, each child element
 * filling the property with the matching XML name. The address properties are computed from
 * ShortId on every read, and ToString turns the image into a linked thumbnail snippet.
 */
using System;
using System.Linq;
using System.Web;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic.Model {
  [System.Xml.Serialization.XmlRootAttribute("image")]
  public class TwitPicImage {

    private const string BASE_URL = "http://twitpic.com/";

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to create instances.
    /// </summary>
    public TwitPicImage() {
    }

    [System.Xml.Serialization.XmlElement("id")]
    public string Id {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("short_id")]
    public string ShortId {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("user_id")]
    public string UserId {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("source")]
    public string Source {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("message")]
    public string Message {
      get;
      set;
    }

    /// <summary>
    /// Views, Width, Height and Size are int, so XmlSerializer throws if their element holds text
    /// that is not an integer.
    /// </summary>
    [System.Xml.Serialization.XmlElement("views")]
    public int Views {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("width")]
    public int Width {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("height")]
    public int Height {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("size")]
    public int Size {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("type")]
    public string Type {
      get;
      set;
    }

    [System.Xml.Serialization.XmlElement("timestamp")]
    public string Timestamp {
      get;
      set;
    }

    /// <summary>
    /// With ShortId abc12 this yields BASE_URL followed by show/mini/abc12.
    /// </summary>
    public string ImageMiniUrl { get { return string.Concat(BASE_URL, "show/mini/", this.ShortId); } }

    public string ImageThumbnailUrl { get { return string.Concat(BASE_URL, "show/thumb/", this.ShortId); } }

    public string Url { get { return BASE_URL + this.ShortId; } }

    public override string ToString() {
      // Attributes are single-quoted and every value is attribute-encoded, so a quote in Message
      // cannot end the alt attribute early.
      return string.Format("<a href='{0}' class='twitpic'><img src='{1}' alt='{2}' /></a>",
        HttpUtility.HtmlAttributeEncode(this.Url),
        HttpUtility.HtmlAttributeEncode(this.ImageThumbnailUrl),
        HttpUtility.HtmlAttributeEncode(this.Message)
      );
    }

  }

}
