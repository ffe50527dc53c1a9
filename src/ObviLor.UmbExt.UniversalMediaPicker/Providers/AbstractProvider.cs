using System.Collections.Generic;
using ObviLor.UmbExt.UniversalMediaPicker.Interfaces;

namespace ObviLor.UmbExt.UniversalMediaPicker.Providers
{
    /// <summary>
    /// A source of media for the picker, configured by the config string that its settings form saved.
    /// </summary>
    public abstract class AbstractProvider
    {
        protected AbstractProvider()
        {
        }

        protected AbstractProvider(string config)
        {
            Config = config;
        }

        public string Config { get; private set; }

        public abstract string Alias { get; }

        public abstract IConfigControl ConfigControl { get; }

        public abstract ICreateControl CreateControl { get; }

        public abstract MediaItem GetMediaItemById(string id);

        public abstract IList<MediaItem> GetMediaItems(string parentId);
    }
}
