/*
 * Shows check items as rows of a details ListView with two columns, the item's name and text. Each
 * row's text is painted in UI.ResultColor of the item's result, and the row keeps its Item in Tag,
 * so activating the row can open that item's DataError in a modal dialog. DataSource mirrors every
 * item added since the last Clear, and Clear empties both it and the rows. Column widths are
 * recomputed when the list resizes, when the name column is toggled and after each AddItems.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.Dialog;

namespace UICommon
{
    /// <summary>
    /// List of check items. Each row shows the item's text in the colour of its result; a row with
    /// error details opens them on double click.
    /// </summary>
    public class ItemsContainer : UserControl
    {
        private readonly ListView _list;
        private readonly ColumnHeader _nameColumn;
        private readonly ColumnHeader _textColumn;
        private bool _visibleStationCode = true;

        public ItemsContainer()
        {
            _nameColumn = new ColumnHeader { Text = "Код", Width = 150 };
            _textColumn = new ColumnHeader { Text = "Сообщение" };
            _list = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.None,
                BorderStyle = BorderStyle.None
            };
            _list.Columns.AddRange(new[] { _nameColumn, _textColumn });
            // With DisableSelection on, any row the user selects is unselected at once, so rows
            // never stay highlighted. Setting Selected to false raises this handler again with
            // IsSelected false, which it ignores.
            _list.ItemSelectionChanged += (s, e) =>
            {
                if (DisableSelection && e.IsSelected)
                {
                    e.Item.Selected = false;
                }
            };
            // The focused row's Tag carries its Item; a row whose item has no DataError opens
            // nothing (see ShowError).
            _list.ItemActivate += (s, e) => ShowError(_list.FocusedItem?.Tag as Item);
            _list.Resize += (s, e) => FitColumns();
            Controls.Add(_list);
        }

        /// <summary>The items shown, or null while none were added since the last Clear.</summary>
        public List<Item> DataSource { get; private set; }

        public bool DisableSelection { get; set; }

        public bool MultiSelect
        {
            get => _list.MultiSelect;
            set => _list.MultiSelect = value;
        }

        /// <summary>Shows the column with the item names.</summary>
        public bool VisibleStationCode
        {
            get => _visibleStationCode;
            set
            {
                _visibleStationCode = value;
                FitColumns();
            }
        }

        public override Color BackColor
        {
            get => base.BackColor;
            // The chained assignment colours the ListView too, since it fills the whole control
            // and would otherwise show its own background.
            set => base.BackColor = _list.BackColor = value;
        }

        public void AddItems(Item[] items)
        {
            DataSource = DataSource ?? new List<Item>();
            DataSource.AddRange(items);
            _list.Items.AddRange(items.Select(x => new ListViewItem(new[] { x.Name, x.Text }) { Tag = x, ForeColor = UI.ResultColor(x.CheckResult), ToolTipText = x.DataError?.Header }).ToArray());
            FitColumns();
        }

        public void Clear()
        {
            DataSource = null;
            _list.Items.Clear();
        }

        private void FitColumns()
        {
            // The name column is hidden by giving it zero width rather than removing it, so each
            // row keeps its subitems in Name, Text order.
            _nameColumn.Width = _visibleStationCode ? 150 : 0;
            // The text column takes the rest of the client width, never less than 50. For example,
            // a client width of 600 with names shown gives 450, and a width of 180 gives max(50,
            // 30) = 50.
            _textColumn.Width = System.Math.Max(50, _list.ClientSize.Width - _nameColumn.Width);
        }

        private void ShowError(Item item)
        {
            if (item?.DataError == null)
            {
                return;
            }

            // With fitToContent the dialog's client area takes the details control's size plus its
            // margins. The using block disposes the form once the modal dialog closes.
            using (var form = DialogService.BuilderForm.BuildForm(new ErrorDetailsControl(item.DataError.RedText, item.DataError.Header, item.DataError.Text) { Dock = DockStyle.Fill }, item.DataError.Title, true, null, false))
            {
                form.ShowDialog(this);
            }
        }
    }
}
