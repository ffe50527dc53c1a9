/*
 * Holds a TwitPic user profile and that user's images as deserialized from a user element, with
 * each image child of the images wrapper becoming a TwitPicImage.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic.Model {
  [XmlRoot("user")]
  public class TwitPicUser {

    public TwitPicUser() {
      // Starts Images as an empty list so a response without images still gives a non-null
      // collection.
      Images = new List<TwitPicImage>();
    }

    [XmlElement("id")]
    public string Id { get; set; }

    [XmlElement("twitter_id")]
    public string TwitterId { get; set; }

    [XmlElement("username")]
    public string Username { get; set; }

    [XmlElement("name")]
    public string Name { get; set; }

    [XmlElement("website")]
    public string Website { get; set; }

    [XmlElement("bio")]
    public string Bio { get; set; }

    [XmlElement("avatar_url")]
    public string AvatarUrl { get; set; }

    [XmlElement("photo_count")]
    public int PhotoCount { get; set; }

    [XmlArrayItem("image", typeof(TwitPicImage))]
    [XmlArray("images")]
    public List<TwitPicImage> Images { get; set; }

  }

}
