using System.Collections.Generic;

namespace ObviLor.UmbExt.UniversalMediaPicker
{
    /// <summary>
    /// One entry of the picker's tree, as a provider hands it out.
    /// </summary>
    public class MediaItem
    {
        public MediaItem()
        {
            MetaData = new Dictionary<string, string>();
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }

        public string PreviewImageUrl { get; set; }

        public bool HasChildren { get; set; }

        public bool Selectable { get; set; }

        public IDictionary<string, string> MetaData { get; private set; }
    }
}
