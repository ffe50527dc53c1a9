namespace ObviLor.UmbExt.UniversalMediaPicker.Interfaces
{
    /// <summary>
    /// A provider's form for creating new media.
    /// </summary>
    public interface ICreateControl
    {
    }
}
