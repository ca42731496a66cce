/*
 * Builds small modal dialogs from one layout: an optional icon, a message wrapped at 500 pixels
 * and a row of buttons. Each button carries the DialogResult the form closes with. Subclasses only
 * pass a title, a message, an icon and their own button list to the protected constructor.
 * SelectDriveDialog is built separately: it lists drive names, preselects the first one and
 * exposes the choice as SelectedDrive.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// A message with an icon and a choice: Retry (повторить) or Cancel (продолжить без повтора).
	/// </summary>
	public class ContinueRetryForm : Form
	{
		/// <summary>
		/// The default pair is Retry, to repeat, and Cancel, to go on without repeating.
		/// </summary>
		public ContinueRetryForm(string title, string message, Icon icon)
			: this(title, message, icon, new[] { ("Повторить", DialogResult.Retry), ("Отмена", DialogResult.Cancel) })
		{
		}

		/// <summary>
		/// Each tuple gives a caption and the result the dialog returns when that button is
		/// pressed.
		/// </summary>
		protected ContinueRetryForm(string title, string message, Icon icon, (string Text, DialogResult Result)[] buttons)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10), Dock = DockStyle.Fill };
			// With no icon the first cell stays empty, and the message still sits in column 1.
			if (icon != null)
				layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = new Size(32, 32) }, 0, 0);
			// A maximum height of 0 leaves the height free, so long text wraps at 500 pixels and
			// grows downward.
			layout.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(500, 0) }, 1, 0);
			var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			// The panel lays out right to left, so adding the buttons from last to first keeps the
			// array order on screen. For Retry, Cancel, Cancel is added first and sits at the
			// right edge, with Retry to its left.
			for (var i = buttons.Length - 1; i >= 0; i--)
				panel.Controls.Add(new Button { Text = buttons[i].Text, DialogResult = buttons[i].Result, AutoSize = true });
			layout.Controls.Add(panel, 0, 1);
			// The button row takes row 1 across both columns, under the icon and the message.
			layout.SetColumnSpan(panel, 2);
			Controls.Add(layout);
		}
	}

	/// <summary>
	/// Ошибка расшифровки КИМ: Ignore skips the variant, Retry pauses the print.
	/// </summary>
	public class EvvetiaErrorForm : ContinueRetryForm
	{
		/// <summary>
		/// The message reads headerText, redText, then text, separated by blank lines.
		/// </summary>
		public EvvetiaErrorForm(string title, string redText, string headerText, string text)
			: base(title, $"{headerText}\n\n{redText}\n\n{text}", SystemIcons.Error,
				new[] { ("Пропустить", DialogResult.Ignore), ("Приостановить печать", DialogResult.Retry) })
		{
		}
	}

	/// <summary>
	/// Confirms that the unused exam materials are prepared for the protocol.
	/// </summary>
	public class PrepareNotUsedEvvetia : ContinueRetryForm
	{
		public PrepareNotUsedEvvetia()
			: base("Неиспользованные ЭМ", "Подготовьте неиспользованные экземпляры ЭМ для передачи в штаб ППЭ.\nПродолжить печать протокола?",
				SystemIcons.Question, new[] { ("Продолжить", DialogResult.OK), ("Отмена", DialogResult.Cancel) })
		{
		}
	}

	/// <summary>
	/// Asks whether to go to listening without printing the materials.
	/// </summary>
	public class ListeningForceRequestForm : ContinueRetryForm
	{
		public ListeningForceRequestForm()
			: base("Аудирование", "Перейти к воспроизведению аудиозаписи без печати ЭМ?", SystemIcons.Question,
				new[] { ("Перейти", DialogResult.OK), ("Отмена", DialogResult.Cancel) })
		{
		}
	}

	/// <summary>
	/// The version of the station and of its assemblies.
	/// </summary>
	public class VersionForm : ContinueRetryForm
	{
		/// <summary>
		/// GetEntryAssembly can return null, for example when the process was not started from a
		/// managed executable; the version is then read from this assembly.
		/// </summary>
		public VersionForm()
			: base("Версия", "Версия станции: " + Evvetia.Common.Helper.VersionHelper.ApplicationVersionFull(
					System.Reflection.Assembly.GetEntryAssembly() ?? typeof(VersionForm).Assembly),
				SystemIcons.Information, new[] { ("OK", DialogResult.OK) })
		{
		}
	}

	/// <summary>
	/// Choice of a drive: by default a removable medium to save to.
	/// </summary>
	public class SelectDriveDialog : Form
	{
		private readonly ListBox _drives = new ListBox { Dock = DockStyle.Fill };

		public SelectDriveDialog()
			: this(Services.CdRomService.GetUsbFlash())
		{
		}

		public SelectDriveDialog(IEnumerable<string> drives)
		{
			Text = "Выбор диска";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(320, 220);
			var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
			panel.Controls.Add(new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, AutoSize = true });
			panel.Controls.Add(ok);
			// The first drive is preselected, so OK without a click returns it. With an empty list
			// nothing is selected and SelectedDrive is null.
			_drives.Items.AddRange(drives.Cast<object>().ToArray());
			if (_drives.Items.Count > 0)
				_drives.SelectedIndex = 0;

			Controls.Add(_drives);
			Controls.Add(panel);
			AcceptButton = ok;
		}

		/// <summary>
		/// Null when nothing is selected or when the item is not a string.
		/// </summary>
		public string SelectedDrive => _drives.SelectedItem as string;
	}
}
