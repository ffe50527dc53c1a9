using ObviLor.UmbExt.UniversalMediaPicker.Extensions;
using umbraco.BusinessLogic;

namespace ObviLor.UmbExt.UniversalMediaPicker.Configuration
{
    /// <summary>
    /// A data type's saved settings: which provider it uses and the config string that the provider's
    /// settings form saved. Kept as JSON in the CMS's data type settings.
    /// </summary>
    public class DataTypeConfiguration
    {
        public string Alias { get; set; }

        public string Config { get; set; }

        /// <summary>
        /// Empty settings when nothing is saved under that id.
        /// </summary>
        public static DataTypeConfiguration Load(int dataTypeDefinitionId)
        {
            return DataTypeSettings.Get(dataTypeDefinitionId).DeserializeJsonTo<DataTypeConfiguration>();
        }

        public void Save(int dataTypeDefinitionId)
        {
            DataTypeSettings.Save(dataTypeDefinitionId, this.SerializeToJson());
        }
    }
}
