/*
 * Adds a Technology property to every Control and hides controls that are marked for the UI
 * environment other than ConfigurationService.UiType. SetTechnology records the mark, hides a
 * visible mismatched control at once and subscribes to VisibleChanged; the handler then hides the
 * control again whenever it becomes visible. Controls marked None, and marks set in design mode,
 * are only recorded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Evvetia.Common.Configurations;
using Evvetia.Common.MVP.Wizard;

namespace Clients.Common.ContainerControls
{
    using System.ComponentModel.Design;
    using System.Windows.Forms;

    /// <summary>
    /// Ставит Visible =true c учетом окружения
    /// </summary>
    [ProvideProperty("Technology", typeof(Control))]
    public class ExtendControlsOgeEge : Component, IExtenderProvider
    {

        /// <summary>
        /// Marks for each control, read by the VisibleChanged handler and by GetTechnology for the
        /// designer.
        /// </summary>
        Dictionary<Control, UiTechnology> _selected = new Dictionary<Control, UiTechnology>();


        public bool CanExtend(object extendee)
        {

            return true;
        }

        public void SetTechnology(Control extendee, UiTechnology value)
        {

            _selected[extendee] = value;
            // Example: with UiType Ege and value Oge, a visible control is hidden here; an
            // invisible control is left alone and is caught later by the handler when it is shown.
            if (!DesignTimeHelper.IsInDesignMode && value != UiTechnology.None)
            {
                if (extendee.Visible) // Для невидимых отдельно задаем и для видимых – тут.
                {
                    if (ConfigurationService.UiType == UiTechnology.Ege &&
                        value == UiTechnology.Oge)
                    {
                        extendee.Visible = false;
                    }


                    if (ConfigurationService.UiType == UiTechnology.Oge &&
                        value == UiTechnology.Ege)
                    {
                        extendee.Visible = false;

                    }
                }

                // Without this subscription, code that later sets Visible = true would show a
                // control meant for the other environment.
                extendee.VisibleChanged += Extendee_VisibleChanged;
            }
        }

        private void Extendee_VisibleChanged(object sender, EventArgs e)
        {
            var ctr = sender as Control;
            if (ctr != null)

                if (ctr.Visible)
                {
                    // Controls with no recorded mark are left as they are.
                    if (!_selected.ContainsKey(ctr))
                    {
                        return;
                    }

                    if (ConfigurationService.UiType == UiTechnology.Ege &&
                        _selected[ctr] == UiTechnology.Oge)
                    {
                        ctr.Visible = false;
                    }


                    if (ConfigurationService.UiType == UiTechnology.Oge &&
                        _selected[ctr] == UiTechnology.Ege)
                    {
                        ctr.Visible = false;

                    }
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
            // Unmarked controls report None, which matches DefaultValue, so the designer treats
            // them as having the default value.
            if (_selected.ContainsKey(extendee))
            {
                return _selected[extendee];
            }

            return UiTechnology.None;
        }
    }
}
