using System;
using System.Web.UI.WebControls;
using ObviLor.UmbExt.UniversalMediaPicker.Interfaces;

namespace ObviLor.UmbExt.UniversalMediaPicker.Controls
{
    /// <summary>
    /// A provider's settings form as a Web Forms control.
    /// </summary>
    public abstract class AbstractConfigControl : WebControl, IConfigControl
    {
        public abstract string Value { get; }

        /// <summary>
        /// The form's fields are created before the page loads the posted values, so a Save
        /// postback reaches them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }
    }
}
