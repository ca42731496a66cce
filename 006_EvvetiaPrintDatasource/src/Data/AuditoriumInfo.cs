/*
 * Holds where a participant sits (region, MSU, station, auditorium, printer position and reserve
 * flag) and records whether any of these was edited. Each coded property stores through a private
 * field and sets HasChanges when an assigned value differs from the stored one, and HasChanges is
 * kept out of the database. IsComplete tells whether enough codes are set. ToString builds a
 * multi-line text whose region name comes from the region repository through
 * DatasourceDataExtension. GetLocation packs the codes into one fixed-width string.
 */
using Evvetia.Print.Datasource.Enum;
using System;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Класс для хранения данных об аудитории участника
    /// </summary>
    [Serializable]
    public class AuditoriumInfo
    {
        /// <summary>
        /// Backing fields for the tracked properties, so each setter can compare the new value with
        /// the stored one before overwriting it.
        /// </summary>
        private int _regionCode;
        private int _msuCode;
        private int _stationCode;
        private int _auditoriumCode;
        private int _positionNumber;
        private bool _isReserve;

        private SourceType _source;

        /// <summary>
        /// With both Key and ForeignKey on the same property, the primary key is also the ExamInfo
        /// key, so each ExamInfo has at most one AuditoriumInfo row.
        /// </summary>
        [Key]
        [ForeignKey("ExamInfo")]
        public Guid ExamInfoId { get; set; }

        /// <summary>
        /// Информация об экзамене
        /// </summary>
        public ExamInfo ExamInfo { get; set; }

        /// <summary>
        /// Код региона
        /// </summary>
        public int RegionCode
        {
            get => _regionCode;
            set
            {
                // Only a value that differs raises HasChanges; assigning the current value again
                // leaves the flag as it was, and nothing in this class sets it back to false. The
                // tracked setters below follow the same pattern, while ScanInAuditory does not.
                if (value != _regionCode)
                    HasChanges = true;

                _regionCode = value;
            }
        }

        /// <summary>
        /// Код ГЭК, ГЭК (регион подключения)
        /// </summary>
        public int MsuCode
        {
            get => _msuCode;
            set
            {
                if (value != _msuCode)
                    HasChanges = true;

                _msuCode = value;
            }
        }

        /// <summary>
        /// Код ППЭ
        /// </summary>
        public int StationCode
        {
            get => _stationCode;
            set
            {
                if (value != _stationCode)
                    HasChanges = true;

                _stationCode = value;
            }
        }

        /// <summary>
        /// Код аудитории
        /// </summary>
        public int AuditoriumCode
        {
            get => _auditoriumCode;
            set
            {
                if (value != _auditoriumCode)
                    HasChanges = true;

                _auditoriumCode = value;
            }
        }

        /// <summary>
        /// Позиция принтера, прикрепленного к ППЭ
        /// </summary>
        public int PositionNumber
        {
            get => _positionNumber;
            set
            {
                if (value != _positionNumber)
                    HasChanges = true;

                _positionNumber = value;
            }
        }

        /// <summary>
        /// Используется ли принтер, прикрепленный к ППЭ, в качестве резервного, зарезервированного за ГЭК
        /// </summary>
        public bool IsReserve
        {
            get => _isReserve;
            set
            {
                if (value != _isReserve)
                    HasChanges = true;

                _isReserve = value;
            }
        }

        /// <summary>
        /// Источник данных по аудитории участника
        /// </summary>
        public SourceType Source
        {
            get => _source;
            set
            {
                if (value != _source)
                    HasChanges = true;

                _source = value;
            }
        }

        /// <summary>
        /// Идет сканирование бланков в аудитории
        /// </summary>
        public bool ScanInAuditory { get; set; }

        /// <summary>
        /// Модель является полной
        /// </summary>
        [XmlIgnore]
        public bool IsComplete => RegionCode != 0 && StationCode != 0 && (AuditoriumCode != 0 || IsReserve);

        [NotMapped]
        public bool HasChanges { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($@"Код региона: {RegionCode.ToString("00")}");
            sb.AppendLine($@"Наименование региона: {this.GetRegionName()}");
            sb.AppendLine($@"Код МСУ: {MsuCode.ToString("000")}");
            sb.AppendLine($@"Код ППЭ: {StationCode.ToString("0000")}");
            sb.AppendLine($@"№ аудитории: {AuditoriumCode.ToString("0000")}");

            return sb.ToString();
        }

        /// <summary>
        /// Concatenates region (2 digits), station (4), auditorium (4), position (3) and 1 or 0 for
        /// IsReserve, leaving MsuCode out. For region 5, station 123, auditorium 7, position 2 and
        /// not reserve it gives "05012300070020". The widths are minimums, so a longer code
        /// lengthens the string.
        /// </summary>
        public string GetLocation()
        {
            return $"{RegionCode:00}{StationCode:0000}{AuditoriumCode:0000}{PositionNumber:000}{Convert.ToInt32(IsReserve)}";
        }
    }
}
