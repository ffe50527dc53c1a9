// Stand-in for the CMS's store of data type settings: kept in memory, one string per data type definition id.
using System.Collections.Concurrent;

namespace umbraco.BusinessLogic {
    public static class DataTypeSettings {
        private static readonly ConcurrentDictionary<int, string> settings = new ConcurrentDictionary<int, string>();

        public static void Save(int dataTypeDefinitionId, string value) {
            settings[dataTypeDefinitionId] = value;
        }

        /// <summary>
        /// The saved string, or null when nothing is saved under that id.
        /// </summary>
        public static string Get(int dataTypeDefinitionId) {
            string value;
            return settings.TryGetValue(dataTypeDefinitionId, out value) ? value : null;
        }
    }
}
