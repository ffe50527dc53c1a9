// Stand-in for the CMS's data type settings screen: a Web Forms page that shows one provider's
// settings form, run outside a web server.
using System.IO;
using System.Web;
using System.Web.UI;

namespace umbraco {
    public class DataTypeSettingsPage : Page {
        public DataTypeSettingsPage(Control settingsForm) {
            EnableEventValidation = false;
            Controls.Add(settingsForm);
        }

        /// <summary>
        /// Runs one request of the screen and returns its HTML. A query holding "__VIEWSTATE=" and
        /// the form's fields is a Save postback.
        /// </summary>
        public string Run(string query) {
            StringWriter html = new StringWriter();
            ProcessRequest(new HttpContext(new HttpRequest("default.aspx", "http://localhost/default.aspx", query), new HttpResponse(html)));
            return html.ToString();
        }

        /// <summary>
        /// The settings form is rendered without a server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control) {
        }
    }
}
