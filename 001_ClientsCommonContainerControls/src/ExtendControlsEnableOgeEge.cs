using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Evvetia.Common.Configurations;
using Evvetia.Common.MVP.Wizard;

namespace Clients.Common.ContainerControls
{
    using System.ComponentModel.Design;
    using System.Windows.Forms;

    /// <summary>
    /// Ставит Enabled= false для контрола в зависимости какое окружение
    /// </summary>
    [ProvideProperty("Technology", typeof(Control))]
    public class ExtendControlsEnableOgeEge : Component, IExtenderProvider
    {

        Dictionary<Control, UiTechnology> _selected = new Dictionary<Control, UiTechnology>();
        
        public bool CanExtend(object extendee)
        {
            return true;
        }

        public void SetTechnology(Control extendee, UiTechnology value)
        {
            // Stored even in design mode, so the designer shows the chosen value through
            // GetTechnology; in design mode the control keeps its own Enabled state.
            _selected[extendee] = value;
            if (DesignTimeHelper.IsInDesignMode)
            {
                return;
            }

            // Only tagged controls are watched; None never changes Enabled, since SetEnable acts
            // only on Ege or Oge.
            if (!DesignTimeHelper.IsInDesignMode && value != UiTechnology.None)
            {
                extendee.EnabledChanged += EnabledChanged;
            }


            SetEnable(extendee, value);
        }

        /// <summary>
        /// Re-applies the rule each time the control is enabled, so later code that enables it
        /// cannot undo the lock. Setting Enabled to false raises this event again, but disabled
        /// controls are skipped, so there is no loop.
        /// </summary>
        private void EnabledChanged(object sender, EventArgs e)
        {
            var ctr = sender as Control;
            if (ctr != null)

                if (ctr.Enabled)
                {
                    if (!_selected.ContainsKey(ctr))
                    {
                        return;
                    }
                    SetEnable(ctr, _selected[ctr]);
                }
        }

        /// <summary>
        /// Only disables and never enables: a control tagged for the running exam type, or None,
        /// keeps its state.
        /// </summary>
        private void SetEnable(Control c, UiTechnology uiTechnology)
        {
            if (ConfigurationService.UiType == UiTechnology.Ege &&
                uiTechnology == UiTechnology.Oge)
            {
                c.Enabled = false;
            }


            if (ConfigurationService.UiType == UiTechnology.Oge &&
                uiTechnology == UiTechnology.Ege)
            {
                c.Enabled = false;

            }
        }


        /// <summary>
        /// Расширение для дизайнера, чтоб проекты появлялись или не появлялись в зависимости окружения.
        /// </summary>
        /// <param name="extendee"></param>
        /// <returns></returns>
        [DisplayName("Technology")]
        [DefaultValue(UiTechnology.None)]
        [ExtenderProvidedProperty()]
        public UiTechnology GetTechnology(Control extendee)
        {
            if (_selected.ContainsKey(extendee))
            {
                return _selected[extendee];
            }

            return UiTechnology.None;
        }
    }
}
