// Plays the CMS's part for the media picker: dotnet run --project example -- ALIAS "FORM" [ID]
// Shows the provider's settings form, posts FORM back to it as the Save postback, saves the result
// as data type 1's settings, browses the media as the picker does and, given an ID, shows that item
// and runs the provider's template, ALIAS.xslt.
using System;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Xml;
using System.Xml.Xsl;
using ObviLor.UmbExt.UniversalMediaPicker;
using ObviLor.UmbExt.UniversalMediaPicker.Configuration;
using ObviLor.UmbExt.UniversalMediaPicker.Interfaces;
using ObviLor.UmbExt.UniversalMediaPicker.Providers;
using ObviLor.UmbExt.UniversalMediaPicker.Xslt;
using umbraco;
using umbraco.BusinessLogic;

namespace Example
{
    /// <summary>
    /// Only args[2] is optional; args[0] and args[1] are read unconditionally.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The single id that the settings are saved under and that the template gets as its dtdid
        /// parameter, so the template's functions read back the same settings.
        /// </summary>
        private const int DataTypeDefinitionId = 1;

        public static void Main(string[] args)
        {
            string alias = args[0];

            Console.WriteLine("== Settings form");
            // A fresh provider with no settings is shown by a plain request, with an empty query
            // and no __VIEWSTATE, so this prints the form as it first renders.
            Console.WriteLine(new DataTypeSettingsPage((Control)NewProvider(alias).ConfigControl).Run(""));

            // The form is kept in a variable because Value must be read from this same control
            // after the postback has loaded the posted fields into it.
            IConfigControl form = NewProvider(alias).ConfigControl;
            // Appending "&__VIEWSTATE=" makes the page treat the request as a postback, so the
            // fields in FORM, e.g. "TwitPicUsername=bob", are loaded into the form. The HTML of
            // this run is discarded.
            new DataTypeSettingsPage((Control)form).Run(args[1] + "&__VIEWSTATE=");
            // Alias and config string are saved together, so the provider type can be found again
            // from the alias alone.
            new DataTypeConfiguration { Alias = alias, Config = form.Value }.Save(DataTypeDefinitionId);
            Console.WriteLine("== Saved settings of data type " + DataTypeDefinitionId);
            Console.WriteLine(DataTypeSettings.Get(DataTypeDefinitionId));

            DataTypeConfiguration settings = DataTypeConfiguration.Load(DataTypeDefinitionId);
            // The provider type is found by alias, then a second instance is made through its
            // one-string constructor, so it carries the saved config; a type without such a
            // constructor makes CreateInstance throw.
            AbstractProvider provider = (AbstractProvider)Activator.CreateInstance(NewProvider(settings.Alias).GetType(), settings.Config);
            Console.WriteLine("== Media");
            // "-1" is the root's parent id. Only one level of children is listed, and only under
            // items with HasChildren.
            foreach (MediaItem item in provider.GetMediaItems("-1"))
            {
                Console.WriteLine(item.Id + " | " + item.Title + " | " + item.PreviewImageUrl);
                foreach (MediaItem child in item.HasChildren ? provider.GetMediaItems(item.Id) : new MediaItem[0])
                {
                    Console.WriteLine("    " + child.Id + " | " + child.Title + " | " + child.PreviewImageUrl);
                }
            }
            if (args.Length < 3)
            {
                return;
            }

            MediaItem picked = provider.GetMediaItemById(args[2]);
            // A null answer is reported, but the template below still runs with the same id.
            if (picked == null)
            {
                Console.WriteLine("== No item " + args[2]);
            }
            else
            {
                Console.WriteLine("== Item " + picked.Id + " | " + picked.Title);
                foreach (var data in picked.MetaData)
                {
                    Console.WriteLine(data.Key + ": " + data.Value);
                }
            }

            Console.WriteLine("== Template " + alias + ".xslt");
            XslCompiledTransform template = new XslCompiledTransform();
            template.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, alias + ".xslt"));
            XsltArgumentList arguments = new XsltArgumentList();
            // The extension is the one concrete AbstractXsltExtension in the library sharing the
            // provider's namespace, and Single throws on none or several. It is bound to
            // urn:ALIAS, e.g. urn:TwitPic, which the template must declare to call it.
            arguments.AddExtensionObject("urn:" + alias, Activator.CreateInstance(LibraryTypes<AbstractXsltExtension>().Single(t => t.Namespace == provider.GetType().Namespace)));
            arguments.AddParam("dtdid", "", DataTypeDefinitionId);
            arguments.AddParam("id", "", args[2]);
            // The input is just an empty page element, so all output comes from the parameters and
            // the extension's functions.
            template.Transform(XmlReader.Create(new StringReader("<page />")), arguments, Console.Out);
            Console.WriteLine();
        }

        /// <summary>
        /// The library's provider of that alias, made without settings.
        /// </summary>
        private static AbstractProvider NewProvider(string alias)
        {
            // Every concrete provider is created with its parameterless constructor just to read
            // Alias; Single throws when no provider or more than one has that alias.
            return LibraryTypes<AbstractProvider>().Select(t => (AbstractProvider)Activator.CreateInstance(t)).Single(p => p.Alias == alias);
        }

        private static Type[] LibraryTypes<T>()
        {
            // Searches the assembly defining MediaItem; IsSubclassOf excludes T itself, and
            // abstract types are skipped because Activator can't create them.
            return typeof(MediaItem).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(T)) && !t.IsAbstract).ToArray();
        }
    }
}
