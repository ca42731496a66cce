using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.Infrastructure;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Rsa;
using Evvetia.Crypto.UI;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Serializer.Serializer;
using Region = Evvetia.Print.Datasource.Data.Region;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// Сведения о ППЭ: the region, MSU, station and computer number of the station, and the
	/// token file of the station's GEK member. Saving closes the hosting form with OK.
	/// </summary>
	public class StationInfoCtrl : UserControl
	{
		private readonly TokenOgeInfoRepository _tokenOgeInfoRepository;
		private readonly ICryptoService _cryptoService;
		private readonly LogInFormService _logInFormService;
		private readonly ILogger _logger;
		private readonly ComboBox _cbRegion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly NumericUpDown _nudMsu = new NumericUpDown { Maximum = 999 };
		private readonly NumericUpDown _nudStation = new NumericUpDown { Maximum = 9999 };
		private readonly NumericUpDown _nudPosition = new NumericUpDown { Maximum = 999 };
		private readonly Label _lblToken = new Label { AutoSize = true };
		private readonly Label _lblError = new Label { AutoSize = true, ForeColor = Color.DarkRed };

		public StationInfoCtrl(RegionRepository regionRepository, StationInfoRepository stationInfoRepository,
			TokenOgeInfoRepository tokenOgeInfoRepository, ExamInfoRepository examInfoRepository, ICryptoService cryptoService,
			LogInFormService logInFormService, ILogger logger, IBSerializer serializer, IStationInfoUiManager uiManager)
		{
			_tokenOgeInfoRepository = tokenOgeInfoRepository;
			_cryptoService = cryptoService;
			_logInFormService = logInFormService;
			_logger = logger;
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
			var message = new Label { Text = uiManager.Message, AutoSize = true, MaximumSize = new Size(500, 0) };
			layout.Controls.Add(message);
			layout.SetColumnSpan(message, 2);
			AddRow(layout, "Регион", _cbRegion);
			AddRow(layout, "Код МСУ", _nudMsu);
			AddRow(layout, "Код ППЭ", _nudStation);
			AddRow(layout, "№ компьютера", _nudPosition);
			var btnToken = new Button { Text = "Загрузить файл токена...", AutoSize = true };
			btnToken.Click += (s, e) => LoadToken();
			AddRow(layout, "Токен члена ГЭК", btnToken);
			layout.Controls.Add(_lblToken);
			layout.SetColumnSpan(_lblToken, 2);
			layout.Controls.Add(_lblError);
			layout.SetColumnSpan(_lblError, 2);
			var btnSave = new Button { Text = "Сохранить", AutoSize = true };
			btnSave.Click += (s, e) => Save();
			layout.Controls.Add(btnSave);
			Controls.Add(layout);
			AutoSize = true;

			_cbRegion.DisplayMember = "RegionName";
			_cbRegion.Items.AddRange(regionRepository.GetAll().OrderBy(x => x.RegionCode).Cast<object>().ToArray());
			var info = stationInfoRepository.Get();
			if (info != null)
			{
				_cbRegion.SelectedItem = _cbRegion.Items.Cast<Region>().FirstOrDefault(x => x.RegionCode == info.RegionCode);
				_nudMsu.Value = info.MsuCode;
				_nudStation.Value = info.StationCode;
				_nudPosition.Value = info.PositionNumber;
				_cbRegion.Enabled = !info.IsLocked;
			}

			_lblToken.Text = tokenOgeInfoRepository.Get() == null ? "Файл токена не загружен" : "Файл токена загружен";
		}

		private static void AddRow(TableLayoutPanel layout, string caption, Control control)
		{
			layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
			layout.Controls.Add(control);
		}

		private void LoadToken()
		{
			using (var dialog = new OpenFileDialog())
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					var container = _logInFormService.ReadToken(dialog.FileName, this);
					if (container == null)
						return;
					_tokenOgeInfoRepository.Save(container, dialog.FileName);
					// The crypto service read the stored token when it was first made: the new one is handed to it.
					(_cryptoService as RsaCryptoService)?.LoadContainer(container, null);
					_lblToken.Text = "Файл токена загружен";
				}
				catch (Exception ex)
				{
					_logger.Error(ex, true);
					_lblError.Text = "Файл токена не загружен: " + ex.Message;
				}
			}
		}

		private void Save()
		{
			var region = _cbRegion.SelectedItem as Region;
			if (region == null || _nudStation.Value == 0 || _nudPosition.Value == 0)
			{
				_lblError.Text = "Укажите регион, код ППЭ и № компьютера.";
				return;
			}

			Core.Loggers.Events.ChangeRegionCode(region.RegionCode, (int)_nudMsu.Value, (int)_nudStation.Value, (int)_nudPosition.Value);
			var form = FindForm();
			if (form != null)
			{
				form.DialogResult = DialogResult.OK;
				form.Close();
			}
		}
	}
}
