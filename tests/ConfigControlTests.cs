/*
 * Runs each provider's settings form through DataTypeSettingsPage twice: a plain request checks
 * that the saved config string fills the fields, and a postback checks that typed field values
 * come back as the form's JSON Value.
 */
using System.Web.UI;
using Our.Umbraco.UniversalMediaPicker.Providers.TwitPic;
using Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu;
using umbraco;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 1 and 4: a provider's settings form on the CMS's settings screen.
    /// </summary>
    public class ConfigControlTests
    {
        private static string Show(Control form, string query)
        {
            return new DataTypeSettingsPage(form).Run(query);
        }

        [Fact]
        public void TwitPicFormShowsSavedUsernameAndSavesTypedOne()
        {
            string html = Show((Control)new TwitPicProvider("{\"Username\":\"alice\"}").ConfigControl, "");
            // The field names in the rendered HTML are also the keys the postback queries below
            // must use.
            Assert.Contains("value=\"alice\" name=\"TwitPicUsername\"", html);

            TwitPicConfigControl form = (TwitPicConfigControl)new TwitPicProvider("{\"Username\":\"alice\"}").ConfigControl;
            // The leading __VIEWSTATE= marks a postback. Only the form's Value after loading the
            // posted field is checked, not the HTML.
            Show(form, "__VIEWSTATE=&TwitPicUsername=bob");
            Assert.Equal("{\"Username\":\"bob\"}", form.Value);
        }

        [Fact]
        public void IssuuFormShowsSavedKeysAndSavesTypedOnes()
        {
            string html = Show((Control)new IssuuProvider("{\"IssuuApiKey\":\"key\",\"IssuuApiSecret\":\"secret\"}").ConfigControl, "");
            Assert.Contains("value=\"key\" name=\"apiKeyTextBox\"", html);
            Assert.Contains("value=\"secret\" name=\"apiSecretTextBox\"", html);
            // A provider made without config renders no value attribute at all, so unset settings
            // leave both fields blank.
            Assert.DoesNotContain("value=", Show((Control)new IssuuProvider().ConfigControl, ""));

            IssuuConfigControl form = (IssuuConfigControl)new IssuuProvider().ConfigControl;
            Show(form, "__VIEWSTATE=&apiKeyTextBox=typedkey&apiSecretTextBox=typedsecret");
            Assert.Equal("{\"IssuuApiKey\":\"typedkey\",\"IssuuApiSecret\":\"typedsecret\"}", form.Value);
        }
    }
}
