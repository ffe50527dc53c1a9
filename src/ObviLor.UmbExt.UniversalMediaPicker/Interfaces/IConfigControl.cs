namespace ObviLor.UmbExt.UniversalMediaPicker.Interfaces
{
    /// <summary>
    /// A provider's settings form on the data type's settings screen.
    /// </summary>
    public interface IConfigControl
    {
        /// <summary>
        /// The config string that the settings screen saves for the data type.
        /// </summary>
        string Value { get; }
    }
}
