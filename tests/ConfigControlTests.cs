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
            Assert.Contains("name=\"TwitPicUsername\"", html);
            Assert.Contains("value=\"alice\"", html);

            TwitPicConfigControl form = (TwitPicConfigControl)new TwitPicProvider("{\"Username\":\"alice\"}").ConfigControl;
            Show(form, "__VIEWSTATE=&TwitPicUsername=bob");
            Assert.Equal("{\"Username\":\"bob\"}", form.Value);
        }

        [Fact]
        public void IssuuFormShowsEmptyBoxesForNewDataTypeAndSavesTypedKeys()
        {
            string html = Show((Control)new IssuuProvider().ConfigControl, "");
            Assert.Contains("name=\"apiKeyTextBox\"", html);
            Assert.Contains("name=\"apiSecretTextBox\"", html);
            Assert.DoesNotContain("value=", html);

            IssuuConfigControl form = (IssuuConfigControl)new IssuuProvider().ConfigControl;
            Show(form, "__VIEWSTATE=&apiKeyTextBox=key&apiSecretTextBox=secret");
            Assert.Equal("{\"IssuuApiKey\":\"key\",\"IssuuApiSecret\":\"secret\"}", form.Value);
        }

        [Fact]
        public void IssuuFormShowsSavedKeys()
        {
            string html = Show((Control)new IssuuProvider("{\"IssuuApiKey\":\"key\",\"IssuuApiSecret\":\"secret\"}").ConfigControl, "");
            Assert.Contains("value=\"key\"", html);
            Assert.Contains("value=\"secret\"", html);
        }
    }
}
