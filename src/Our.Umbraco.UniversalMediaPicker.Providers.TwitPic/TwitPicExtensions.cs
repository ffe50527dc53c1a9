/*
 * Converts TwitPic XML responses into typed model objects or an XPath view, and turns a
 * TwitPicImage into the picker's MediaItem. Callers pass an open reader positioned at the
 * response.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using ObviLor.UmbExt.UniversalMediaPicker;
using Our.Umbraco.UniversalMediaPicker.Providers.TwitPic.Model;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic {
  public static class TwitPicExtensions {

    public static XPathNavigator ToXPathNavigator(this XmlReader reader) {
      var document = new XmlDocument();
      // Loads the whole reader into memory, so the returned navigator stays usable after the
      // reader is disposed.
      document.Load(reader);
      return document.CreateNavigator();
    }

    public static TwitPicImage ToTwitPicImage(this XmlReader reader) {
      var serializer = new XmlSerializer(typeof(TwitPicImage));
      // CanDeserialize checks that the reader sits on the root element this type expects, so a
      // response with a different root gives null instead of throwing.
      if(serializer.CanDeserialize(reader)) {
        return (TwitPicImage)serializer.Deserialize(reader);
      }
      return null;
    }

    public static TwitPicUser ToTwitPicUser(this XmlReader reader) {
      var serializer = new XmlSerializer(typeof(TwitPicUser));
      if(serializer.CanDeserialize(reader)) {
        return (TwitPicUser)serializer.Deserialize(reader);
      }
      return null;
    }

    public static MediaItem ToMediaItem(this TwitPicImage image) {
      if(image != null) {
        var title = image.Timestamp;
        if(!string.IsNullOrEmpty(image.Message)) {
          // Messages over 35 characters are cut to 32 plus three dots, so a 40-character message
          // becomes a 35-character title; an empty message leaves the timestamp as the title.
          title = image.Message.Length > 35 ? image.Message.Substring(0, 32) + "..." : image.Message;
        }
        var media = new MediaItem {
          Id = image.ShortId,
          Title = title,
          PreviewImageUrl = image.ImageMiniUrl,
          HasChildren = false,
          Selectable = true
        };
        media.MetaData.Add("Message", image.Message);
        media.MetaData.Add("Height", image.Height.ToString());
        media.MetaData.Add("Width", image.Width.ToString());
        media.MetaData.Add("Type", image.Type);
        media.MetaData.Add("Views", image.Views.ToString());
        return media;
      }
      return null;
    }

  }

}
