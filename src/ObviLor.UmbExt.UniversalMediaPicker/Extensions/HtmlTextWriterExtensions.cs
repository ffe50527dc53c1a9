/*
 * Lays out settings forms as rows of a div holding a label, the control's own markup and a small
 * description, with both texts HTML-encoded.
 */
using System.Web.UI;

namespace ObviLor.UmbExt.UniversalMediaPicker.Extensions
{
    public static class HtmlTextWriterExtensions
    {
        /// <summary>
        /// Writes one row of a settings form: the label, the control, then the description.
        /// </summary>
        public static void AddFormRow(this HtmlTextWriter writer, string label, string description, Control control)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // The writer attaches pending attributes to the next tag it opens, so this must come
            // before the label tag.
            writer.AddAttribute(HtmlTextWriterAttribute.For, control.ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Label);
            writer.WriteEncodedText(label);
            writer.RenderEndTag();
            control.RenderControl(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Small);
            writer.WriteEncodedText(description);
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
