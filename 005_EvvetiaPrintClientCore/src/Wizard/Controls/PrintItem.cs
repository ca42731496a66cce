using System;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
	/// <summary>
	/// A row of the print queue: the variant, its registration form number and print status, and
	/// the command that marks a printed copy as spoiled.
	/// </summary>
	public class PrintItem : UserControl
	{
		private readonly TableLayoutPanel _layout = new TableLayoutPanel();
		private readonly Label _lblPack = new Label();
		private readonly Label _lblKim = new Label();
		private readonly Label _lblBlank = new Label();
		private readonly PictureBox _picStatus = new PictureBox();
		private readonly Label _lblStatus = new Label();
		private readonly Button _btnBreak = new Button();
		private int _packNumber;

		public event Action BreakAfterPrint;

		public PrintItem()
		{
			_layout.ColumnCount = 6;
			_layout.RowCount = 1;
			_layout.Dock = DockStyle.Fill;
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
			_layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			foreach (var label in new[] { _lblPack, _lblKim, _lblBlank, _lblStatus })
			{
				label.AutoSize = false;
				label.Dock = DockStyle.Fill;
				label.TextAlign = ContentAlignment.MiddleLeft;
			}

			_picStatus.Size = new Size(16, 16);
			_picStatus.SizeMode = PictureBoxSizeMode.Zoom;
			_picStatus.Anchor = AnchorStyles.None;
			_btnBreak.Text = "Брак";
			_btnBreak.AutoSize = true;
			_btnBreak.Visible = false;
			_btnBreak.Click += (s, e) => BreakAfterPrint?.Invoke();
			_layout.Controls.Add(_lblPack, 0, 0);
			_layout.Controls.Add(_lblKim, 1, 0);
			_layout.Controls.Add(_lblBlank, 2, 0);
			_layout.Controls.Add(_picStatus, 3, 0);
			_layout.Controls.Add(_lblStatus, 4, 0);
			_layout.Controls.Add(_btnBreak, 5, 0);
			Controls.Add(_layout);
			Height = 32;
			BackColor = Color.White;
		}

		public int PackNumber
		{
			get => _packNumber;
			set
			{
				_packNumber = value;
				_lblPack.Text = value.ToString();
			}
		}

		public string Kimname
		{
			get => _lblKim.Text;
			set => _lblKim.Text = value;
		}

		public string RegistrationBlank
		{
			get => _lblBlank.Text;
			set => _lblBlank.Text = value;
		}

		public bool ShowBreakAfterPrint
		{
			get => _btnBreak.Visible;
			set => _btnBreak.Visible = value;
		}

		public bool ActiveBreakAfterPrint
		{
			get => _btnBreak.Enabled;
			set => _btnBreak.Enabled = value;
		}

		public void SetPrintStatus(ImageType imageType, string statusMessage)
		{
			_picStatus.Image = UIUtility.GetImage(imageType);
			_lblStatus.Text = statusMessage;
		}
	}

	/// <summary>Print queue row of the OGE station.</summary>
	public class OgePrintItem : PrintItem
	{
	}

	/// <summary>Print queue row of the unified exam station.</summary>
	public class EgePrintItem : PrintItem
	{
	}

	/// <summary>
	/// A reserve package of the exam and how many of its variants were printed.
	/// </summary>
	public class ReservedPackage : UserControl
	{
		public ReservedPackage(Package package, int printedCount)
		{
			Package = package;
			Dock = DockStyle.Top;
			Height = 24;
			Controls.Add(new Label
			{
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleLeft,
				Text = $"Пакет №{package.PackageNumber} от {package.Date:dd.MM.yyyy HH:mm}: напечатано {printedCount}"
			});
		}

		public Package Package { get; }
	}

	/// <summary>
	/// A table layout panel drawn double-buffered, without flicker on resize.
	/// </summary>
	public class TableLayoutPanelBuffered : TableLayoutPanel
	{
		public TableLayoutPanelBuffered()
		{
			DoubleBuffered = true;
		}
	}

	/// <summary>
	/// A flat button drawn in red, for commands that stop or discard.
	/// </summary>
	public class RedButton : Button
	{
		public RedButton()
		{
			FlatStyle = FlatStyle.Flat;
			BackColor = Color.FromArgb(204, 51, 51);
			ForeColor = Color.White;
			FlatAppearance.BorderColor = Color.DarkRed;
		}

		public Color BorderColor
		{
			get => FlatAppearance.BorderColor;
			set => FlatAppearance.BorderColor = value;
		}

		public ButtonBorderStyle BorderStyle { get; set; }
	}
}
