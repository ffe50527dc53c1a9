using System;
using ObviLor.UmbExt.UniversalMediaPicker.Configuration;
using ObviLor.UmbExt.UniversalMediaPicker.Providers;

namespace ObviLor.UmbExt.UniversalMediaPicker.Xslt
{
    /// <summary>
    /// Base of a provider's template functions.
    /// </summary>
    public abstract class AbstractXsltExtension
    {
        /// <summary>
        /// The provider configured by the data type's saved settings; null when nothing is saved
        /// under that id or the settings belong to another provider.
        /// </summary>
        protected static T GetProvider<T>(int dataTypeDefinitionId) where T : AbstractProvider, new()
        {
            DataTypeConfiguration configuration = DataTypeConfiguration.Load(dataTypeDefinitionId);
            if (configuration.Alias != new T().Alias)
            {
                return null;
            }
            return (T)Activator.CreateInstance(typeof(T), configuration.Config);
        }
    }
}
