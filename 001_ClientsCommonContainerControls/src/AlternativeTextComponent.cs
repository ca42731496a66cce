/*
 * Adds an AlternativeText property to every Control through the WinForms extender mechanism,
 * keeping each control's text in a dictionary keyed by the control; the setter stores the text and
 * the getter reads it back.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Evvetia.Common.Configurations;
using Evvetia.Common.MVP.Wizard;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace Clients.Common.ContainerControls
{
    using System.Windows.Forms;


    /// <summary>
    /// Альтернативный текст для отображения
    /// </summary>
    [ProvideProperty("AlternativeText", typeof(Control))]
    public class AlternativeTextComponent : Component, IExtenderProvider
    {

        /// <summary>
        /// Holds one entry for each control that was given a value; setting a second value for the
        /// same control overwrites the first.
        /// </summary>
        Dictionary<Control, string> _selected = new Dictionary<Control, string>();


        public bool CanExtend(object extendee)
        {

            return true;
        }

        public void SetAlternativeText(Control extendee, string value)
        {

            _selected[extendee] = value;
        }


        [DisplayName("AlternativeText")]
        [DefaultValue("")]
        [ExtenderProvidedProperty()]
        public string GetAlternativeText(Control extendee)
        {
            return _selected.TryGetValue(extendee, out var text) ? text : "";
        }
    }
}
