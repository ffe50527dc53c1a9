using System.Web.Script.Serialization;

namespace ObviLor.UmbExt.UniversalMediaPicker.Extensions
{
    public static class JsonExtensions
    {
        public static string SerializeToJson(this object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        /// <summary>
        /// A null or empty string, such as the config of a data type with no settings yet, gives a new T.
        /// </summary>
        public static T DeserializeJsonTo<T>(this string json) where T : new()
        {
            if (string.IsNullOrEmpty(json))
            {
                return new T();
            }
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
