/*
 * Shows a print-result message with a title, a red line, Yes/No buttons that set dialog results,
 * and a hidden read-only text box that a link expands or collapses. refreshSize measures the
 * additional text to compute the collapsed and expanded heights. Each toggle resizes the control
 * to one of those heights, then fits the parent form to its preferred height.
 */
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.Extensions;
using Evvetia.Common.MVP.Views;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.View
{
    /// <summary>
    ///     Вьюха кима
    /// </summary>
    public partial class EvvetiaWindowView : BaseUserControl, IEvvetiaWindowView
    {
        /// <summary>
        /// Height with the text box hidden. It is set in refreshSize and reported by GetSize.
        /// </summary>
        private int _hideHeight;

        private int _showHeight;

        public EvvetiaWindowView()
        {
            InitializeComponent();
            refreshSize();
        }

        private void _linkShowAdditional_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The text box's visibility is the only toggle state, so each click flips it.
            var isExpand = !tb_TextError.Visible;
            Init(isExpand);
            Height = isExpand ? _showHeight : _hideHeight;

            ParentForm.Height = ParentForm.PreferredSize.Height;
        }

        public void ShowAdditional()
        {
            ((Control)this).DoInvoke(() =>
            {
                // Already expanded, so there is nothing to change.
                if (tb_TextError.Visible)
                {
                    return;
                }

                var isExpand = true;
                Init(isExpand);
                
                Height = isExpand ? _showHeight : _hideHeight;

                ParentForm.Height = ParentForm.PreferredSize.Height;
            });
        }

        public void SetText(string title, string bold, string additionalText)
        {
            // Collapse first, so the table height measured in refreshSize leaves out the text box.
            Init(false);
            lbl_Title.Text = title;
            lbl_Bold.Text = bold;
            tb_TextError.Text = additionalText;
            refreshSize();
        }

        private void Init(bool isExpand)
        {
            _linkShowAdditional.Text = isExpand ? "- Печать не началась" : "+ Печать не началась";
            tb_TextError.Visible = isExpand;
        }

        public Size GetSize()
        {
            return new Size(Width, _hideHeight);
        }

        private void refreshSize()
        {
            // The box height follows the measured height of its whole text, so more lines give a
            // taller expanded view.
            var s = TextRenderer.MeasureText(tb_TextError.Text, tb_TextError.Font);
            tb_TextError.Height = s.Height;
            _hideHeight = _tlf.Height;
            _showHeight = _tlf.Height + tb_TextError.Height;
            Height = _hideHeight;
        }
    }
}
