using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Root of one exam's saved state. The package, auditorium and protocol records hang off its Id
    /// as one-to-one or one-to-many links.
    /// </summary>
    [Serializable]
    public class ExamInfo : GuidEntity
    {
        private DateTime? _examDateDate;

        public ExamInfo()
        {
            // -1 marks that no wave is chosen. The collections stay null with this constructor,
            // unlike with the three-argument one.
            WaveCode = -1;
        }
        ///<summary>
        /// Версия приложения на клиенте, с которой был сформирован комплект
        ///</summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// The only constructor that creates the PrintedDocuments and Packages lists. With the
        /// default constructor they stay null until loaded or assigned.
        /// </summary>
        public ExamInfo(int waveCode, int subjectCode, int examGlobalId)
        {
            WaveCode = waveCode;
            SubjectCode = subjectCode;
            ExamGlobalId = examGlobalId;
            PrintedDocuments = new List<PrintedDocument>();
            Packages = new List<Package>();
        }

        /// <summary>
        /// Номер текущего шага мастера
        /// </summary>
        public string CurrentWizardStep { get; set; }

        /// <summary>
        /// True, если криптопровайдер установлен корректно
        /// </summary>
        public bool? CryptoInstalled { get; set; }

        /// <summary>
        /// Подтвержден ли выбор ключевого контейнера
        /// </summary>
        public bool IsConfirmedCspContainer { get; set; }

        /// <summary>
        /// Информация по выбранному контейнеру
        /// </summary>
        public SelectedCspContainer SelectedCspContainer { get; set; }

        /// <summary>
        /// Симметричный ключ - ключ доступа к пакетам с КИМами
        /// </summary>
        public SymmetricKeyContainer SymmetricKey { get; set; }

        /// <summary>
        /// Интернет-пакет
        /// </summary>
        public FullPackage FullPackage { get; set; }

        /// <summary>
        /// Имя файла ключа доступа к пакетам с КИМами
        /// </summary>
        public string KeyFileName { get; set; }

        public EvvetiaProtokolData EvvetiaProtokolData { get; set; }

        /// <summary>
        /// Код этапа проведения экзамена
        /// </summary>
        public int WaveCode { get; set; }

        /// <summary>
        /// Код предмета
        /// </summary>
        public int SubjectCode { get; set; }

        /// <summary>
        /// Глобальный идентификатор экзамена
        /// </summary>
        [DataMember]
        public int ExamGlobalId { get; set; }

        /// <summary>
        /// Данные по аудитории участника
        /// </summary>
        public AuditoriumInfo AuditoriumInfo { get; set; }

        /// <summary>
        /// Коллекция хэшей страниц КИМов для печати
        /// </summary>
        public List<PrintedDocument> PrintedDocuments { get; set; }

        /// <summary>
        /// Имя выбранного принтера
        /// </summary>
        public string SelectedPrinter { get; set; }

        /// <summary>
        /// Выбранный при печати CD-ром
        /// </summary>
        public string SelectedCdRom { get; set; }

        /// <summary>
        /// Подтверждена ли архитектура оборудования
        /// </summary>
        public bool ConfirmEquipment { get; set; }

        /// <summary>
        /// Количество участников
        /// </summary>
        public int ParticipantsCount { get; set; }

        /// <summary>
        /// Признак то, что протокол экзамена напечатан
        /// </summary>
        public bool ProtocolPrinted { get; set; }

        /// <summary>
        /// Zero means no global exam id has been assigned yet. See SetExamGlobalId.
        /// </summary>
        public bool IsNew => ExamGlobalId == 0;

        /// <summary>
        /// The code is always two digits and the name comes from the repository, for example "03 -
        /// " followed by the subject name. Only the dash and empty name remain when the subject is
        /// not found.
        /// </summary>
        public string SubjectCodeName
            => $"{SubjectCode:00} - {this.GetSubjectName()}";

        /// <summary>
        /// Reads the repository again and parses the date on every get, using the application
        /// culture. A date string that the culture cannot parse throws FormatException. A missing
        /// date gives DateTime.MinValue.
        /// </summary>
        public DateTime ExamDateDate
        {
            get
            {
                string date = this.GetExamDate();
                // The cached field is overwritten on each read, so it never saves a lookup.
                _examDateDate = string.IsNullOrEmpty(date) ? DateTime.MinValue : DateTime.Parse(date, Common.Helper.CultureApp.GetCulture());
                return _examDateDate.Value;
            }
        }

        /// <summary>
        /// Альтернавиная дата экзамена (если подгрузили с альтернативного сервера)
        /// </summary>
        public DateTime? AlternativeExamDate => this.GetAlternativeExamDate();

        /// <summary>
        /// Список ZIP-пакетов пакетов
        /// </summary>
        public List<Package> Packages { get; set; }

        /// <summary>
        /// Состояние компакт диска
        /// </summary>
        public CdRomState CdRom { get; set; }

        /// <summary>
        /// Успешно ли синхронизировано системное время
        /// </summary>
        public bool? SystemDateSuccess { get; set; }

        /// <summary>
        /// Имя выбранного CD-ROM
        /// </summary>
        public string CdRomSelected { get; set; }

        /// <summary>
        /// Указаны ли данные по аудитории
        /// </summary>
        public bool AuditoriumInfoComplete { get; set; }

        public bool IsOrganizatorStarted { get; set; }

        public bool PrintEvvetiaCompleted { get; set; }

        public bool AdditionalPrintComplete { get; set; }

        public string StartEvvetiaPrintTime { get; set; }

        public string EndEvvetiaPrintTime { get; set; }

        /// <summary>
        /// Закончен ли экзамен
        /// </summary>
        public bool IsCompleteExam { get; set; }

        /// <summary>
        /// Сообщение статуса составления протокола: ОрганизаторСкачал, ОрганизаторРаспечатал, НаблюдательРаспечатал
        /// </summary>
        public string ProtocolMessageStatus { get; set; }

        /// <summary>
        /// Успешно ли совершена тестовая проверка аудионосителя
        /// </summary>
        public bool? SuccessListeningCheck { get; set; }
        /// <summary>
        /// Дата прослушивания тестовой записи
        /// </summary>
        public DateTime? DateListeningCheck { get; set; }

        /// <summary>
        /// СВ, установленного в компьютере
        /// </summary>
        public float ListeningVolume { get; set; }

        /// <summary>
        /// Устройство, которое использовалось для прослушнивания
        /// </summary>
        public string ListeningDevice { get; set; }

        /// <summary>
        /// Время первого проигрывания
        /// </summary>
        public DateTime? FirstPlaybackTime { get; set; }

        /// <summary>
        /// Время последнего проигрывания
        /// </summary>
        public DateTime? LastPlaybackTime { get; set; }

        /// <summary>
        /// Время остановки проигрывания
        /// </summary>
        public DateTime? StopPlaybackTime { get; set; }

        /// <summary>
        /// Each call looks up the wave, subject, exam date and region through repositories. The
        /// auditorium lines are skipped when no auditorium data is attached.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine($"Версия: {AppVersion}");
            sb.AppendLine($"Этап: {this.GetWave()}");
            sb.AppendLine($"Предмет: {SubjectCodeName}");
            sb.AppendLine($"Дата экзамена: {this.GetExamDate()}");

            if (AuditoriumInfo != null)
            {
                sb.AppendLine($"Код региона: {AuditoriumInfo.RegionCode.ToString("00")}");
                sb.AppendLine($"Наименование региона: {this.AuditoriumInfo.GetRegionName()}");
                sb.AppendLine($"Код ППЭ: {AuditoriumInfo.StationCode.ToString("0000")}");
                sb.AppendLine($"№ аудитории: {AuditoriumInfo.AuditoriumCode.ToString("0000")}");
            }

            return sb.ToString();
        }

        public void SetExamGlobalId(int examGlobalId)
        {
            ExamGlobalId = examGlobalId;
        }
    }
}
