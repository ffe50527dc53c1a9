// Stand-in for the CMS's XML helper: only the call that the Issuu template functions make.
using System.Xml;

namespace umbraco {
    public static class xmlHelper {
        /// <summary>
        /// A new element of that name holding the value as text, not yet appended anywhere.
        /// </summary>
        public static XmlNode addTextNode(XmlDocument document, string name, string value) {
            XmlNode node = document.CreateElement(name);
            node.AppendChild(document.CreateTextNode(value));
            return node;
        }
    }
}
