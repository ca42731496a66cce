/*
 * Shows the settings the presenter supplies and reports the user's edits back through events; it
 * changes no stored data itself. Init fills the region and printer lists, then draws each row's
 * state through the Set methods, which the presenter can also call later one by one. Each state
 * label is green when a value is set and red otherwise. Station codes are sent only from the save
 * button, the package request and the key path from their own buttons, and the printer on a change
 * of selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// Form of the preparation for checking the exam materials: each row shows the current value
	/// and its state; changes are passed to the presenter.
	/// </summary>
	public class PrepareForCheckEMView : UserControl, IPrepareForCheckEMView
	{
		private readonly ComboBox _cbRegion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly NumericUpDown _nudStation = new NumericUpDown { Maximum = 9999, Width = 80 };
		private readonly Button _btnStation = new Button { Text = "Сохранить", AutoSize = true };
		private readonly Label _lblStation = new Label { AutoSize = true };
		private readonly Label _lblEm = new Label { AutoSize = true };
		private readonly Button _btnEm = new Button { Text = "Загрузить интернет-пакет...", AutoSize = true };
		private readonly Label _lblKey = new Label { AutoSize = true };
		private readonly Button _btnKey = new Button { Text = "Загрузить ключ...", AutoSize = true };
		private readonly ComboBox _cbPrinter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly Label _lblPrinter = new Label { AutoSize = true };
		/// <summary>
		/// True while Init refills the combo boxes, so programmatic selection changes are not
		/// reported as user choices.
		/// </summary>
		private bool _binding;

		public event Action<int, int> OnStationInfoChanged;
		public event Action OnEMChanged;
		public event Action<string> OnKeyChanged;
		public event Action<string> OnDeviceChanged;

		public PrepareForCheckEMView()
		{
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			AddRow(layout, "Регион", _cbRegion);
			AddRow(layout, "Код ППЭ", Flow(_nudStation, _btnStation, _lblStation));
			AddRow(layout, "Интернет-пакет", Flow(_btnEm, _lblEm));
			AddRow(layout, "Ключ доступа к ЭМ", Flow(_btnKey, _lblKey));
			AddRow(layout, "Принтер", Flow(_cbPrinter, _lblPrinter));
			Controls.Add(layout);
			Size = new Size(800, 300);

			// Items are boxed KeyValuePair entries. The nullable cast turns an empty selection
			// into null, so region 0 is sent.
			_btnStation.Click += (s, e) =>
				OnStationInfoChanged?.Invoke(((KeyValuePair<int, string>?)_cbRegion.SelectedItem)?.Key ?? 0, (int)_nudStation.Value);
			_btnEm.Click += (s, e) => OnEMChanged?.Invoke();
			_btnKey.Click += (s, e) =>
			{
				using (var dialog = new OpenFileDialog())
				{
					// Cancelling the dialog raises nothing; the event receives the full path of
					// the chosen file.
					if (dialog.ShowDialog(this) == DialogResult.OK)
						OnKeyChanged?.Invoke(dialog.FileName);
				}
			};
			_cbPrinter.SelectedIndexChanged += (s, e) =>
			{
				if (!_binding && _cbPrinter.SelectedItem != null)
					OnDeviceChanged?.Invoke((string)_cbPrinter.SelectedItem);
			};
		}

		public Control Control => this;

		public void Init(StationType type, Dictionary<int, string> regions, int regionCode, int stationCode, bool isInternet,
			string fullPackageFileName, string keyFileName, List<string> printers, string selectedPrinter)
		{
			_binding = true;
			// Each item is a whole dictionary pair, and the list shows its Value, the region name.
			_cbRegion.DisplayMember = "Value";
			_cbRegion.Items.Clear();
			foreach (var region in regions.OrderBy(x => x.Key))
				_cbRegion.Items.Add(region);
			// Casting to a nullable pair makes FirstOrDefault return null for an unknown code,
			// instead of a pair with key 0, so no region is selected.
			_cbRegion.SelectedItem = regions.Where(x => x.Key == regionCode).Cast<KeyValuePair<int, string>?>().FirstOrDefault();
			_cbPrinter.Items.Clear();
			_cbPrinter.Items.AddRange(printers.Cast<object>().ToArray());
			_cbPrinter.SelectedItem = selectedPrinter;
			_binding = false;
			SetStationInfo(regionCode, stationCode, isInternet);
			SetEm(fullPackageFileName ?? "Интернет-пакет не загружен", fullPackageFileName != null);
			SetKey(keyFileName ?? "Ключ доступа к ЭМ не загружен", keyFileName != null);
			SetDevice(selectedPrinter);
		}

		public void SetStationInfo(int regionCode, int stationCode, bool isInternet)
		{
			// Codes above the 9999 maximum are clamped, so 12345 shows as 9999.
			_nudStation.Value = Math.Min(stationCode, (int)_nudStation.Maximum);
			_lblStation.Text = isInternet ? "Источник ЭМ: интернет" : "Источник ЭМ: CD-диск";
			// The package can be loaded only when the source is the internet.
			_btnEm.Enabled = isInternet;
		}

		public void SetEm(string text, bool isSuccess)
		{
			SetState(_lblEm, text, isSuccess);
		}

		public void SetKey(string text, bool isSuccess)
		{
			SetState(_lblKey, text, isSuccess);
		}

		public void SetDevice(string deviceName)
		{
			// A null or empty name counts as no printer and is shown in red.
			SetState(_lblPrinter, string.IsNullOrEmpty(deviceName) ? "Принтер не выбран" : deviceName, !string.IsNullOrEmpty(deviceName));
		}

		private static void SetState(Label label, string text, bool isSuccess)
		{
			label.Text = text;
			label.ForeColor = isSuccess ? Color.DarkGreen : Color.DarkRed;
		}

		/// <summary>
		/// Because the table has two columns, the two adds put the caption in column 0 and the
		/// control in column 1 of the next row.
		/// </summary>
		private static void AddRow(TableLayoutPanel layout, string caption, Control control)
		{
			layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
			layout.Controls.Add(control);
		}

		private static Control Flow(params Control[] controls)
		{
			// Turning off wrapping keeps each row's controls on one line.
			var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
			panel.Controls.AddRange(controls);
			return panel;
		}
	}
}
