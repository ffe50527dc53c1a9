using System;
using System.Xml;
using System.Xml.XPath;

namespace ObviLor.UmbExt.UniversalMediaPicker.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// An &lt;error&gt; node holding the exception's message, so that an XSLT whose function failed shows the error.
        /// </summary>
        public static XPathNodeIterator ToXPathNodeIterator(this Exception exception)
        {
            XmlDocument document = new XmlDocument();
            XmlElement error = document.CreateElement("error");
            error.InnerText = exception.Message;
            document.AppendChild(error);
            return document.CreateNavigator().Select("/error");
        }
    }
}
