namespace ObviLor.UmbExt.UniversalMediaPicker.Providers.SlideShare
{
    /// <summary>
    /// Indicates SlideShare slideshow type.
    /// </summary>
    public enum SlideshowType
    {
        /// <summary>
        /// Implicit values 0-3 follow declaration order; reordering changes stored numbers.
        /// </summary>
        Presentation,
        Document,
        Portfolio,
        Video
    }
}
