/*
 * Fetches TwitPic data over HTTP using the username from the JSON configuration. Request builds
 * each API address and opens an XML reader on it; the Get methods either return that raw reader or
 * read it into model objects and dispose it. A failed request surfaces as null, which callers
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ObviLor.UmbExt.UniversalMediaPicker;
using Our.Umbraco.UniversalMediaPicker.Providers.TwitPic.Model;
using System.Xml.Serialization;
using ObviLor.UmbExt.UniversalMediaPicker.Extensions;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic {
  public class TwitPicService {

    private const string API_URL = "http://api.twitpic.com/2/";
    private const string RESPONSE_FORMAT = "xml";

    private TwitPicConfig config;

    public TwitPicService(string config) {
      this.config = config.DeserializeJsonTo<TwitPicConfig>();
    }

    #region Protected Methods

    protected XmlReader Request(string method, params string[] args) {
      try {
        // Arguments are escaped, null as empty, then joined with =, so media/show with id and x1
        // gives API_URL plus media/show.xml?id=x1.
        var encodedArgs = args.Select(a => Uri.EscapeDataString(a ?? string.Empty)).ToArray();
        var request = string.Concat(API_URL, method, ".", RESPONSE_FORMAT, "?", string.Join("=", encodedArgs));
        return XmlReader.Create(request);
      }
      catch(System.Net.WebException) {
        return null;
      }
    }

    #endregion

    public XmlReader GetImageXml(string id) {
      return this.Request("media/show", "id", id);
    }
    
    public XmlReader GetUserXml() {
      return this.GetUserXml(config.Username);
    }

    public XmlReader GetUserXml(string username) {
      // An empty username, such as the null the XSLT GetUser overload passes, falls back to the
      // configured one.
      if(string.IsNullOrEmpty(username)) {
        username = this.GetUsername();
      }
      return this.Request("users/show", "username", username);
    }

    public TwitPicImage GetImage(string id) {
      var reader = this.GetImageXml(id);
      if(reader != null) {
        using(reader) {
          return reader.ToTwitPicImage();
        }
      }
      return null;
    }

    public IList<MediaItem> GetImages() {
      // Returns an empty list, not null, when the user cannot be fetched or has no images.
      var images = new List<MediaItem>();
      var user = this.GetUser();
      if(user != null && user.Images != null) {
        foreach(var image in user.Images) {
          images.Add(image.ToMediaItem());
        }
      }
      return images;
    }

    public TwitPicUser GetUser() {
      var reader = this.GetUserXml();
      if(reader != null) {
        using(reader) {
          return reader.ToTwitPicUser();
        }
      }
      return null;
    }

    public string GetUsername() {
      return config.Username;
    }

  }

}
