/*
 * Stores the provider's only setting, a TwitPic username, as JSON and lets an editor change it
 * through one textbox. The control reads the saved JSON when constructed, builds the textbox
 * during init, fills it from the saved value on the first request only, and serializes whatever
 * the textbox holds back to JSON through Value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObviLor.UmbExt.UniversalMediaPicker.Controls;
using ObviLor.UmbExt.UniversalMediaPicker.Extensions;

namespace Our.Umbraco.UniversalMediaPicker.Providers.TwitPic {
  public class TwitPicConfig {

    public string Username {
      get;
      set;
    }

    public TwitPicConfig() {
    }

  }

  public class TwitPicConfigControl : AbstractConfigControl {

    #region Private Instance / Readonly Fields

    private TwitPicConfig config;
    private TextBox username = new TextBox();

    #endregion

    public override string Value {
      get {
        var conf = new TwitPicConfig();
        conf.Username = this.username.Text;
        return conf.SerializeToJson();
      }
    }

    public TwitPicConfigControl(string config) {
      this.config = config.DeserializeJsonTo<TwitPicConfig>();
    }

    protected override void OnInit(EventArgs e) {
      base.OnInit(e);
      this.EnsureChildControls();
    }

    protected override void OnLoad(EventArgs e) {
      // Copying only on the first request keeps an edited, posted-back username from being
      // replaced by the saved one.
      if (!this.Page.IsPostBack) {
        this.username.Text = this.config.Username;
      }
      base.OnLoad(e);
    }

    protected override void CreateChildControls() {
      this.username.ID = "TwitPicUsername";
      this.username.CssClass = "guiInputText guiInputStandardSize";
      this.Controls.Add(this.username);
    }

    protected override void RenderContents(HtmlTextWriter writer) {
      writer.AddFormRow("Username:",
        "Please enter your TwitPic username.",
        username
      );
    }

  }

}
