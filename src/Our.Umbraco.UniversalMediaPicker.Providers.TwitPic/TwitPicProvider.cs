/*
 * Plugs TwitPic into the media picker as a browse-only provider: the configured constructor
 * creates the TwitPicService that every lookup goes through, while the parameterless one leaves
 * Service null. All images sit at one level under the root id -1.
 */
using System;
using System.Collections.Generic;
using System.Web;
using ObviLor.UmbExt.UniversalMediaPicker;
using ObviLor.UmbExt.UniversalMediaPicker.Controls;
using ObviLor.UmbExt.UniversalMediaPicker.Interfaces;
using ObviLor.UmbExt.UniversalMediaPicker.Providers;
using ObviLor.UmbExt.UniversalMediaPicker.Xslt;
using Our.Umbraco.UniversalMediaPicker.Providers.TwitPic.Model;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic {
  public class TwitPicProvider : AbstractProvider {

    #region Private Instance Fields

    private TwitPicConfigControl configControl;

    #endregion

    #region Public Instance Properties

    public TwitPicService Service { get; private set; }

    #endregion

    #region Public Instance Properties

    public override string Alias {
      get {
        return "TwitPic";
      }
    }

    public override IConfigControl ConfigControl {
      get {
        // Created on first access and cached, so repeated calls return the same control instance.
        if(this.configControl == null) {
          this.configControl = new TwitPicConfigControl(this.Config);
        }
        return this.configControl;
      }
    }

    public override ICreateControl CreateControl {
      get {
        // Creating media is not offered, so any use of this property throws.
        throw new NotSupportedException();
      }
    }

    #endregion

    #region Constructors

    public TwitPicProvider() {
    }

    public TwitPicProvider(string config)
        : base(config) {
      this.Service = new TwitPicService(config);
    }

    #endregion

    #region Public Provider Methods

    public override MediaItem GetMediaItemById(string id) {
      if(!string.IsNullOrEmpty(id)) {
        var image = this.Service.GetImage(id);
        if(image != null) {
          return image.ToMediaItem();
        }
      }
      // An empty id or an image that cannot be fetched yields a placeholder item with Id -1
      // instead of null.
      return new MediaItem { Id = "-1" };
    }

    public override IList<MediaItem> GetMediaItems(string parentId) {
      // Only the root id -1 has children, matching HasChildren false on every item; any other
      // parent gets null.
      if(parentId.Equals("-1")) {
        return this.Service.GetImages();
      }
      return null;
    }

    #endregion

  }

}
