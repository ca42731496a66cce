/*
 * Lays the readiness checks out as a three-column table, one row per check with a caption, a
 * command control and a state label, the rows and labels kept in dictionaries under the row's key.
 * Commands raise events for the presenter, which sends results back through the Refresh and Set
 * methods that write each state label's text and color. Green means success, red failure and black
 * not yet known; step completion is read from the colors of the printer, test, range, protokol and
 * date rows only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.WMI;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.AppEventArgs;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Scanner.Engine.Dto;

namespace Evvetia.Print.Client.Core.Wizard.View
{
	/// <summary>
	/// Technical readiness page: one row per check (printer, test print, calibration sheet,
	/// readiness protocol, system date, token, free space, drive, internet package, audio device)
	/// with its command and state.
	/// </summary>
	public class CheckRequirementsView : WizardViewBase, ICheckRequirementsView
	{
		private readonly TableLayoutPanel _layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true };
		private readonly ComboBox _cbPrinters = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly CheckBox _chkDate = new CheckBox { Text = "Дата и время компьютера верны", AutoSize = true };
		private readonly ComboBox _cbAudio = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
		/// <summary>
		/// The volume is a percent from 1 to 100 and is passed on as a fraction, so 80 becomes 0.8.
		/// </summary>
		private readonly NumericUpDown _numVolume = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 100, Width = 60 };
		/// <summary>
		/// Both dictionaries are indexed by the row keys given to AddRow in the constructor; any
		/// other key throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<string, Label> _states = new Dictionary<string, Label>();
		private readonly Dictionary<string, Control[]> _rows = new Dictionary<string, Control[]>();
		/// <summary>
		/// Set while code fills the printer list or ticks the date box, so the change handlers do
		/// not report those changes as the user's.
		/// </summary>
		private bool _binding;

		public event Action OnCheckPrinter;
		public event Action OnCheckCdRom;
		public event Action OnTestCrypto;
		public event Action OnTestRange;
		public event Action OnTestPrint;
		public event Action OnProtokolPrint;
		public event Action OnProtokolSave;
		public event Action<bool> OnSystemDateStateChange;
		public event Action<string> OnPrinterChanged;
		public event Action<ICspProvider> OnContainerChanded;
		public event Action<string> OnSelectCdRom;
		public event Action OnReBindPrinters;
		public event Action<bool> OnReBindCrypto;
		public event Action OnRefreshPrinterState;
		public event Action OnRefreshCdRomState;
		public event Action OnRefreshCryptoState;
		public event Action OnRefreshRangeTestState;
		public event Action OnRefreshTestPrintState;
		public event Action OnRefreshPrintProtokolState;
		public event Action OnRefreshSaveProtokolState;
		public event Action OnRefreshSystemDateState;
		public event Action OnCdRomSelect;
		public event Action OnLoadFullPackage;
		public event Action OnRefreshFullPackageState;
		public event Action<bool, float, string> OnListeningStateChange;
		public event Action OnRefreshListeningState;
		public event Action<ScannerChangedEventArgs> OnScannerChanged;
		public event Action<string> OnTestScan;
		public event Action<bool> OnCertificatePackageChanged;
		public event Action OnShowCertPackage;
		public event Action OnUploadCertPackge;

		public CheckRequirementsView()
		{
			// A fixed 220-pixel caption column, an auto-sized command column, and the state column
			// taking the rest.
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			// Rows appear in the order they are added, since each row's three controls fill one
			// table row left to right.
			AddRow("printer", "Принтер", _cbPrinters);
			AddRow("test", "Тестовая печать", Command("Печать", () => OnTestPrint?.Invoke()));
			AddRow("range", "Калибровочный лист", Command("Печать", () => OnTestRange?.Invoke()));
			AddRow("protokol", "Протокол технической готовности", Command("Печать", () => OnProtokolPrint?.Invoke()));
			AddRow("date", "Системное время", _chkDate);
			AddRow("crypto", "Токен", Command("Проверить", () => OnTestCrypto?.Invoke()));
			AddRow("freespace", "Свободное место на диске", Command("Обновить", RefreshFreeSpace));
			AddRow("cdrom", "Носитель ЭМ", Command("Выбрать", () => OnCdRomSelect?.Invoke()));
			AddRow("fullpackage", "Интернет-пакет", Command("Загрузить", () => OnLoadFullPackage?.Invoke()));
			var audio = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
			audio.Controls.AddRange(new Control[] { _cbAudio, new Label { Text = "Громкость, %", AutoSize = true, Anchor = AnchorStyles.Left }, _numVolume,
				Command("Проверить", CheckListening) });
			AddRow("listening", "Аудиоустройство", audio);
			Controls.Add(_layout);
			Size = new Size(900, 500);
			_cbPrinters.SelectedIndexChanged += (s, e) =>
			{
				// Only a choice made by the user is reported; the printer state is refreshed at
				// once so the row follows the selection.
				if (!_binding && _cbPrinters.SelectedItem != null)
				{
					OnPrinterChanged?.Invoke((string)_cbPrinters.SelectedItem);
					RefreshPrinterState();
				}
			};
			_chkDate.CheckedChanged += (s, e) =>
			{
				if (!_binding)
					OnSystemDateStateChange?.Invoke(_chkDate.Checked);
			};
		}

		private Control Command(string text, Action action)
		{
			var button = new Button { Text = text, AutoSize = true };
			button.Click += (s, e) => action();
			return button;
		}

		private void AddRow(string key, string caption, Control control)
		{
			_states[key] = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
			// The caption, the control and the state label of a row are kept together so
			// SetRowVisible can hide the whole row.
			_rows[key] = new[] { new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, control, _states[key] };
			_layout.Controls.AddRange(_rows[key]);
		}

		private void SetRowVisible(string key, bool visible)
		{
			this.DoInvoke(() =>
			{
				foreach (var control in _rows[key])
					control.Visible = visible;
			});
		}

		/// <summary>
		/// A system sound is played on the chosen device; the operator answers whether it was heard.
		/// </summary>
		private void CheckListening()
		{
			var device = _cbAudio.SelectedItem as string;
			// With no device chosen (none found or listening not used) the check does nothing.
			if (device == null)
				return;
			System.Media.SystemSounds.Asterisk.Play();
			var heard = MessageBox.Show(this, $"Звук слышен на устройстве «{device}»?", "Проверка аудиоустройства", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			// The operator's answer, the volume as a fraction and the device name go to the
			// presenter, which stores them with the exam.
			OnListeningStateChange?.Invoke(heard, (float)_numVolume.Value / 100, device);
		}

		private void SetState(string key, bool? success, string text)
		{
			this.DoInvoke(() =>
			{
				var label = _states[key];
				label.Text = text;
				// Null gives black, true dark green, false dark red; CompleteAllState compares
				// against dark green, so only a success counts.
				label.ForeColor = success == null ? Color.Black : success.Value ? Color.DarkGreen : Color.DarkRed;
			});
		}

		private void SetPrintState(string key, PrintedDocument print)
		{
			// No print yet shows as not done in black; a failed print shows its status message in
			// red.
			SetState(key, print?.IsSuccess, print == null ? "Не выполнено" : print.IsSuccess ? "Выполнено" : print.StatusMessage);
		}

		public override bool ValidateForm(bool showMessages)
		{
			var complete = CompleteAllState();
			if (!complete && showMessages)
				MessageBox.Show(this, "Выполните все проверки технической готовности.", "Техническая подготовка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return complete;
		}

		public bool CompleteAllState()
		{
			// A row whose state was never set keeps its default color and so blocks completion;
			// for example, all five green except date red gives false.
			return new[] { "printer", "test", "range", "protokol", "date" }.All(x => _states[x].ForeColor == Color.DarkGreen);
		}

		public void RunTicker() { }
		public void RunTickerAsync() { }
		public void StopTicker() { }

		public void OnPrintError()
		{
			// A printer error turns the printer row red, so the step stays incomplete until a
			// printer is chosen again.
			SetState("printer", false, "Ошибка при обращении к принтеру");
		}

		public void RefreshAllStates()
		{
			OnRefreshPrinterState?.Invoke();
			OnRefreshTestPrintState?.Invoke();
			OnRefreshRangeTestState?.Invoke();
			OnRefreshPrintProtokolState?.Invoke();
			OnRefreshSystemDateState?.Invoke();
		}

		public void RefreshPrinterState()
		{
			var printer = _cbPrinters.SelectedItem as string;
			SetState("printer", printer != null, printer ?? "Принтер не выбран");
		}

		/// <summary>With update the token is checked again; otherwise the stored result is shown.</summary>
		public void RefreshCryptoState(bool update)
		{
			// With update the presenter's token check runs, and that check refreshes the row
			// itself.
			if (update)
			{
				OnTestCrypto?.Invoke();
				return;
			}

			var installed = Core.Loggers.Events.GetExamInfo()?.CryptoInstalled;
			var uiManager = AutofacBuilder.Get<ICheckRequirementsUiManager>();
			var certificate = installed == true ? AutofacBuilder.Get<ICryptoService>().GetCertificate() : null;
			// The color follows the exam's stored flag while the text follows a fresh certificate
			// lookup: null gives the needed-check text in black, false gives not found in red.
			SetState("crypto", installed, installed == null ? uiManager.CheckTokenNeededText
				: certificate != null ? $"{uiManager.TestTokenSuccessText}: {certificate.GetNameInfo(X509NameType.SimpleName, false)}" : "Токен не найден");
		}

		public void RefreshCdRomState(List<string> items)
		{
			// A null or empty list gives a red row reading no medium; otherwise the drives are
			// listed, separated by commas.
			SetState("cdrom", items?.Any() == true, items?.Any() == true ? string.Join(", ", items) : "Нет носителя");
		}

		public void RefreshRangeTestState(PrintedDocument print) => SetPrintState("range", print);
		public void RefreshTestPrintState(PrintedDocument print) => SetPrintState("test", print);
		public void RefreshPrintProtokolState(PrintedDocument print) => SetPrintState("protokol", print);
		public void RefreshSaveProtokolState(PrintedDocument print) { }

		public void RefreshSystemDateState(ExamInfo examInfo)
		{
			this.DoInvoke(() =>
			{
				// The guard keeps the programmatic tick from being reported as a user change and
				// saved again.
				_binding = true;
				_chkDate.Checked = examInfo?.SystemDateSuccess == true;
				_binding = false;
			});
			SetState("date", examInfo?.SystemDateSuccess, DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
		}

		public void RefresListeningState(ExamInfo ei)
		{
			this.DoInvoke(() =>
			{
				// The stored device is restored only when it is still among the devices found.
				if (ei?.ListeningDevice != null && _cbAudio.Items.Contains(ei.ListeningDevice))
					_cbAudio.SelectedItem = ei.ListeningDevice;
				if (ei != null && ei.ListeningVolume > 0)
					_numVolume.Value = Math.Max(_numVolume.Minimum, Math.Min(_numVolume.Maximum, (decimal)Math.Round(ei.ListeningVolume * 100)));
			});
			// With no sound device the row is red whatever was stored.
			if (_cbAudio.Items.Count == 0)
				SetState("listening", false, "Аудиоустройство не найдено");
			else
				SetState("listening", ei?.SuccessListeningCheck, ei?.SuccessListeningCheck == null ? "Не выполнено"
					: ei.SuccessListeningCheck.Value ? $"{ei.ListeningDevice}, громкость {ei.ListeningVolume:P0}, {ei.DateListeningCheck:dd.MM.yyyy HH:mm}" : "Звук не слышен");
		}

		public void BindPrinters(List<string> items)
		{
			this.DoInvoke(() =>
			{
				_binding = true;
				// The exam's stored printer is selected again only if it is still installed; the
				// presenter's BindPrinters then refreshes the printer row.
				var selected = Core.Loggers.Events.GetExamInfo()?.SelectedPrinter;
				_cbPrinters.Items.Clear();
				_cbPrinters.Items.AddRange(items.Cast<object>().ToArray());
				_cbPrinters.SelectedItem = items.Contains(selected) ? selected : null;
				_binding = false;
			});
		}

		public bool CheckTestRangeResult(PrintDocumentInfo info, byte[] checkPrintRange)
		{
			// Only the operator's answer decides the result; the print info and page are not
			// inspected.
			return MessageBox.Show(this, "Калибровочный лист напечатан корректно?", "Калибровочный лист", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public bool CheckTestPageResult(PrintDocumentInfo info)
		{
			return MessageBox.Show(this, "Тестовая страница напечатана корректно?", "Тестовая печать", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public void SetCdRom(SuccessState success, string cdRom)
		{
			SetState("cdrom", success == SuccessState.None ? (bool?)null : success == SuccessState.Success, cdRom);
		}

		public void SetCdRomState(CdRomState state, string cdRom)
		{
			SetState("cdrom", state == CdRomState.Good, cdRom);
		}

		public void SwitchFullPackageToState(ImageType state, string message = null)
		{
			// Good and Success both count as loaded; any other image type shows red.
			SetState("fullpackage", state == ImageType.Good || state == ImageType.Success, message);
		}

		public void SetCdRomEnable(bool enable) => SetRowVisible("cdrom", enable);
		public void SetFullPackageEnable(bool enable) => SetRowVisible("fullpackage", enable);

		/// <summary>The audio row is shown, with the sound devices of this computer, for an exam with listening.</summary>
		public void SetListeningEnable(bool enable)
		{
			// Sound devices are queried only when listening is used; otherwise the list is
			// emptied, and the first device found is selected.
			var devices = enable ? AutofacBuilder.Get<IWmiService>().FindSoundDevices() : new List<string>();
			this.DoInvoke(() =>
			{
				_cbAudio.Items.Clear();
				_cbAudio.Items.AddRange(devices.Cast<object>().ToArray());
				if (devices.Any())
					_cbAudio.SelectedIndex = 0;
			});
			SetRowVisible("listening", enable);
		}
		public void ChangeCryptoState(ImageType state) { }

		public void RefreshVerification()
		{
			SetStepCompleted(CompleteAllState());
		}

		public void ResetState()
		{
			// Only texts are cleared; the colors stay, so CompleteAllState gives the same result
			// after a reset.
			foreach (var label in _states.Values)
				label.Text = string.Empty;
		}

		public void SetScanningEnable(bool enable) { }
		public void CheckProtokolResult(bool breakByUser) { }
		public void SetCertificatePackageState(ExamCheckList chkList, CertPackage certPackage) { }
		/// <summary>Free space of the station's disk against the limit the exam's source needs.</summary>
		public void RefreshFreeSpace()
		{
			// The free space is that of the drive holding the application's base directory.
			var free = new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)).AvailableFreeSpace;
			var limit = FreeSpaceManager.GetFreeSpaceLimit();
			var size = FileSizeConverter.GetFreeSpaceFormat(free, out var dim);
			var needed = FileSizeConverter.GetFreeSpaceFormat(limit, out var neededDim);
			// Both sizes are formatted with their unit for display; the required size is added to
			// the text only when the free space is below the limit.
			SetState("freespace", free >= limit, free >= limit ? $"Свободно {size} {dim}" : $"Свободно {size} {dim}, необходимо не менее {needed} {neededDim}");
			// A hosting form that implements IFreeSpaceRefresh is asked to refresh its own
			// free-space display too.
			this.DoInvoke(() => (ParentForm as IFreeSpaceRefresh)?.RefreshFreeSpace());
		}
		public void SetScannerCheckList(ExamCheckList checkList) { }
		public void SetScannerState(ScannerInfo scanInfo, List<string> scanners) { }
	}
}
