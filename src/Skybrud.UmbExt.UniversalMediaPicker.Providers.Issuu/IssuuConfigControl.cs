/*
 * Edits the Issuu provider settings on a Web Forms page. The constructor turns the options JSON
 * into an IssuuConfig. OnLoad copies its key and secret into two text boxes on the first request.
 * Value writes the box text back into that same config object and returns it as JSON.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObviLor.UmbExt.UniversalMediaPicker.Configuration;
using ObviLor.UmbExt.UniversalMediaPicker.Controls;
using ObviLor.UmbExt.UniversalMediaPicker.Extensions;

namespace Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu {
    public class IssuuConfigControl : AbstractConfigControl {
        private IssuuConfig config;

        private TextBox apiKeyTextBox = new TextBox();
        private TextBox apiSecretTextBox = new TextBox();

        public override string Value {
            get {
                // Adds the text boxes to the control tree if they are not there yet, before their
                // text is read.
                EnsureChildControls();
                config.IssuuApiKey = apiKeyTextBox.Text;
                config.IssuuApiSecret = apiSecretTextBox.Text;
                return config.SerializeToJson();     
            }    
        }

        public IssuuConfigControl(IssuuProvider provider, string options) {
            config = options.DeserializeJsonTo<IssuuConfig>();
        }

        override protected void OnLoad(EventArgs e) {

            // On a postback the boxes already hold what the user typed, and filling them again
            // here would overwrite that with the stored values.
            if (!Page.IsPostBack) {
                apiKeyTextBox.Text = config.IssuuApiKey;
                apiSecretTextBox.Text = config.IssuuApiSecret;
            }

            base.OnLoad(e);
        }

        override protected void CreateChildControls() {
            apiKeyTextBox.ID = "apiKeyTextBox";
            apiKeyTextBox.CssClass = "guiInputText guiInputStandardSize";

            apiSecretTextBox.ID = "apiSecretTextBox";
            apiSecretTextBox.CssClass = "guiInputText guiInputStandardSize";

            Controls.Add(apiKeyTextBox);
            Controls.Add(apiSecretTextBox);
        }

        /// <summary>
        /// Base Render is not called, so only these two labelled rows are written.
        /// </summary>
        override protected void Render(HtmlTextWriter writer)
        {
            writer.AddFormRow("Api Key:", "Please enter a valid Issuu Api key", apiKeyTextBox);
            writer.AddFormRow("Api Secret:", "Please enter a valid Issuu Secret key", apiSecretTextBox);
        }
    }
}
