/*
 * Collects a station's region code, station (ППЭ) code, МСУ code, computer number, auditorium
 * number and reserve flag for a wizard step. Set* methods write values into the numeric boxes and
 * Get* methods read them back, while Validated handlers raise the matching On*Changed event so the
 * owner learns of user edits. BindRegions must run before SetRegionCode or an RSA IsValid call,
 * because both look up the Regions dictionary. The encryption type from the UI manager decides
 * which boxes are enabled and which checks IsValid applies.
 */
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Configurations;
using Evvetia.Common.Controls;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    /// <summary>
    /// Контрол с добавлением настроек аудитории
    /// </summary>
    public partial class AuditoriumControl : UserControl
    {
        /// <summary>
        /// Resolved only outside design mode, so IsValid and SetRegionCodeEditable expect a runtime
        /// instance.
        /// </summary>
        private readonly IAuditoryInfoUiManager _uiManager;

        /// <summary>
        /// Keyed by RegionCode and null until BindRegions is called.
        /// </summary>
        public Dictionary<int, Region> Regions { get; set; }
        /// <summary>
        /// Событие изменения кода региона
        /// </summary>
        public event Action<int> OnRegionCodeChanged = b => { };
        /// <summary>
        /// Событие изменения кода станции
        /// </summary>
        public event Action<int> OnStationCodeChanged = b => { };
        /// <summary>
        /// Событие изменения кода МСУ
        /// </summary>
        public event Action<int> OnMsuCodeChanged = b => { };
        /// <summary>
        /// Событие изменения номера компьютера сканирования
        /// </summary>
        public event Action<int> OnPositionNumberChanged = b => { };
        /// <summary>
        /// Событие изменения кода аудитории
        /// </summary>
        public event Action<int> OnAuditoriumCodeChanged = b => { };
        /// <summary>
        /// Событие запасной станции
        /// </summary>
        public event Action<bool> OnIsReserveChanged = b => { };

        public AuditoriumControl()
        {
            InitializeComponent();

            // At design time no container is available, so resolution and the encryption check are
            // skipped.
            if (!DesignTimeHelper.IsInDesignMode)
            {
                _uiManager = AutofacBuilder.Get<IAuditoryInfoUiManager>();

                // With OGE encryption the station code cannot be edited; any other type leaves it
                // enabled.
                tb_StationCode.Enabled = _uiManager.EncryptionType != EncryptionType.Oge;
            }
        }

        /// <summary>
        /// Скрывает поле ввода номера аудитории (только для ПК проведения)
        /// </summary>
        /// <param name="visible">Не скрывать</param>
        public void SetAuditoryRowVisible(bool visible)
        {
            lblAuditoryNumb.Visible = visible;
            ntbAuditoryNumb.Visible = visible;
            // The reserve checkbox sits in the same row as the auditorium number, so it is hidden
            // or shown with it.
            chkIsReserve.Visible = visible;
        }

        public void BindRegions(IList<Region> items)
        {
            // ToDictionary throws if two regions share a code, and a new call replaces the earlier
            // dictionary.
            Regions = items.ToDictionary(x => x.RegionCode, y => y);
        }

        /// <summary>
        /// Задаёт код региона
        /// </summary>
        public void SetRegionCode(int regionCode)
        {
            // An unknown code still goes into the box: for code 99 with no such key, the label
            // shows the not-found text and the box holds 99.
            lbl_RegionName.Text = Regions.ContainsKey(regionCode) ? Regions[regionCode].RegionName : "Регион не найден";
            tb_RegionCode.Value = regionCode;
        }

        /// <summary>
        /// Задаёт код станции
        /// </summary>
        public void SetStationCode(int stationCode)
        {
            tb_StationCode.Value = stationCode;
        }

        /// <summary>
        /// Задаёт код МСУ
        /// </summary>
        public void SetMsuCode(int msuCode)
        {
            tb_MSUCode.Value = msuCode;
        }

        /// <summary>
        /// Задаёт номер компьютера
        /// </summary>
        public void SetPositionNumber(int positionNumber)
        {
            ntbPositionNumber.Value = positionNumber;
        }

        /// <summary>
        /// Задаёт код аудитории
        /// </summary>
        public void SetAuditoryNumber(int? auditoryNumber)
        {
            // A null argument keeps whatever number the box already holds.
            if (auditoryNumber != null)
            {
                ntbAuditoryNumb.Value = auditoryNumber.Value;
            }
        }

        /// <summary>
        /// Задаёт, является ли станция запасной
        /// </summary>
        public void SetIsReserve(bool isReserve)
        {
            chkIsReserve.Checked = isReserve;
        }

        /// <summary>
        /// Возвращает код региона
        /// </summary>
        public int GetRegionCode()
        {
            return tb_RegionCode.Value;
        }

        /// <summary>
        /// Возвращает код станции
        /// </summary>
        public int GetStationCode()
        {
            return tb_StationCode.Value;
        }

		/// <summary>
		/// Возвращает код MSu
		/// </summary>
		public int GetMsuCode()
		{
			return tb_MSUCode.Value;
		}

		/// <summary>
		/// Возвращает номер компьютера
		/// </summary>
		public int GetPositionNumber()
        {
            return ntbPositionNumber.Value;
        }

		/// <summary>
		/// Возвращает код аудитории
		/// </summary>
		public int GetAuditoryNumber()
        {
            return ntbAuditoryNumb.Value;
        }

        /// <summary>
        /// Возвращает, является ли станция запасной
        /// </summary>
        public bool GetIsReserve()
        {
            return chkIsReserve.Checked;
        }

        /// <summary>
        /// Возвращает признак того, что контрол заполнен валидными данными
        /// </summary>
        public bool IsValid(out string errorText)
        {
            var sb = new StringBuilder();

            // Under RSA, all four codes must be positive and the region must exist in Regions. Any
            // other type, OGE included, instead needs a stored token plus positive МСУ code and
            // computer number. Example: RSA, region 77 missing from Regions, station 1, МСУ 0,
            // computer 3 gives two error lines and false.
            if (_uiManager.EncryptionType == EncryptionType.Rsa)
            {
                if (GetRegionCode() <= 0 || !Regions.ContainsKey(GetRegionCode()))
                {
                    sb.Append("    Код региона\n");
                }

                if (GetStationCode() <= 0)
                {
                    sb.Append("    Код ППЭ\n");
                }

                if (GetMsuCode() <= 0)
                {
                    sb.Append("    Код МСУ\n");
                }

                if (GetPositionNumber() <= 0)
                {
                    sb.Append("    № компьютера\n");
                }
            }
            else
            {
                // The token is read from the repository on each call, so a token loaded after the
                // form opened is seen.
                var tokenOgeInfoRepository = AutofacBuilder.Get<TokenOgeInfoRepository>();
                var token = tokenOgeInfoRepository.Get();

                if (token == null)
                {
                    sb.Append("    Загрузите токен ОГЭ\n");
                }

                if (GetMsuCode() <= 0)
                {
                    sb.Append("    Введите код МСУ\n");
                }

                if (GetPositionNumber() <= 0)
                {
                    sb.Append("    Введите № компьютера\n");
                }
            }

            errorText = sb.ToString();

            // Valid only when no error line was appended; the auditorium number and reserve flag
            // are not checked.
            return String.IsNullOrEmpty(errorText);
        }

        private void tb_RegionCode_Validated(object sender, EventArgs e)
        {
            // The name label is refreshed before the event fires, so subscribers see the updated
            // region name.
            SetRegionCode(tb_RegionCode.Value);

            OnRegionCodeChanged(tb_RegionCode.Value);
        }

        private void tb_StationCode_Validated(object sender, EventArgs e)
        {
            OnStationCodeChanged(tb_StationCode.Value);
        }

        private void tb_MSUCode_Validated(object sender, EventArgs e)
        {
            OnMsuCodeChanged(tb_MSUCode.Value);
        }

        private void tb_MSUCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace (character code 8) is left with Handled false so this handler does not
            // suppress it; other keys are not touched here.
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
        }

        private void tb_StationCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same backspace handling as for the МСУ code box.
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
        }

        private void ntbPositionNumber_Validated(object sender, EventArgs e)
        {
            OnPositionNumberChanged(ntbPositionNumber.Value);
        }

        public void SetAttentionVisible(bool visible)
        {
            lblRegionChangeAttention.Visible = visible;
        }

        public void SetRegionCodeEditable(bool isEditable)
        {
            // Under OGE the region box stays disabled whatever the argument is.
            tb_RegionCode.Enabled = isEditable && _uiManager.EncryptionType != EncryptionType.Oge;
        }

        public void SetAuditoryCodeEditable(bool isEditable)
        {
            ntbAuditoryNumb.Enabled = isEditable;
        }

        private void ntbAuditoryNumb_Validated(object sender, EventArgs e)
        {
            // Validated fires on user edits that lose focus, not on SetAuditoryNumber calls.
            OnAuditoriumCodeChanged?.Invoke(ntbAuditoryNumb.Value);
        }

        private void chkIsReserve_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the text boxes, this also fires when SetIsReserve changes the checked state
            // from code.
            OnIsReserveChanged?.Invoke(chkIsReserve.Checked);
        }
    }
}
