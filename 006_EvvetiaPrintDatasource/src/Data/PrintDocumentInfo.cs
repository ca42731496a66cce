using Evvetia.Common.Infrastructure;
using Evvetia.Print.Datasource.Enum;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using System.Xml.Serialization;
using static Evvetia.Extension.EnumExtensions;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// One print job. Equality uses Id and DocumentName only, not the number key from
    /// IdentityEntity.
    /// </summary>
    [Serializable]
    public class PrintDocumentInfo : IdentityEntity, IEquatable<PrintDocumentInfo>
    {
        public string PrinterName { get; set; }

        /// <summary>
        /// PDF-файл
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private byte[] _pdf;

        /// <summary>
        /// Уникальный идентификатор для возможности редактирования коллекции.
        /// </summary>
        [XmlIgnore]
        public Guid Id { get; private set; }

        /// <summary>
        /// Leaves Id as Guid.Empty and the PDF as null. Two such objects with the same DocumentName
        /// therefore compare equal.
        /// </summary>
        public PrintDocumentInfo()
        {

        }

        /// <summary>
        /// A standard document has KIM number 1.
        /// </summary>
        public PrintDocumentInfo(string printerName) : this(printerName, 1)
        {
        }

        /// <summary>
        /// Both timestamps use the same local clock. The PDF starts as an empty array, and a new
        /// Guid makes this object distinct for Equals.
        /// </summary>
        public PrintDocumentInfo(string printerName, int evvetiaNumber)
        {
            EvvetiaNumber = evvetiaNumber;
            PrinterName = printerName;
            PrintDate = System.DateTime.Now;
            PrintStatusDate = System.DateTime.Now;
            _pdf = new byte[0];
            Id = System.Guid.NewGuid();
        }

        public PrintedDocument PrintedDocument { get; set; }

        [ForeignKey("PrintedDocument")]
        public Guid PrintedDocument_Key { get; set; }

        /// <summary>
        /// True, если является дополнительной печатью
        /// </summary>
        public bool IsAdditionalPrint { get; set; }

        /// <summary>
        /// Причина дополнительной печати
        /// </summary>
        public AdditionalPrintReason? Reason { get; set; }

        /// <summary>
        /// Наименование документа, если напечатан не КИМ
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Номер КИМа (для стандартного документа - 1, для КИМа, у которого есть часть А — 1, часть В — 2)
        /// </summary>
        public int EvvetiaNumber { get; private set; }

        /// <summary>
        /// Регистрационный номер бланка, на котором печатается КИМ. Заполняется позже
        /// </summary>
        public string BlankRegistrationNumber { get; set; }

        public string StatusMessage { get; set; }

        /// <summary>
        /// Количество страниц
        /// </summary>
        public int PagesCount { get; set; }

        /// <summary>
        /// Статус печати
        /// </summary>
        public Common.Infrastructure.Enums.PrintDocumentStatus PrintDocumentStatus { get; set; }

        /// <summary>
        /// Дата получения статуса печати
        /// </summary>
        public DateTime PrintStatusDate { get; set; }

        /// <summary>
        /// Дата регистрации на печать задания на печать
        /// </summary>
        public DateTime PrintDate { get; set; }

        /// <summary>
        /// PDF документ
        /// </summary>
        public bool IsPdf { get; set; }

        public ImageType ImageType { get; set; }

        /// <summary>
        /// Returns the stored array itself, not a copy. It can be null on objects made by the
        /// default constructor or by deserialization.
        /// </summary>
        public byte[] GetPdf()
        {
            return _pdf;
        }

        /// <summary>
        /// Уникальное значение, основанное на параметрах материнской платы, процессоре, винчестере
        /// </summary>
        public string ComputerUniqueValue { get; set; }

        /// <summary>
        /// Сложный хэш от ComputerUniqueValue
        /// </summary>
        public string ComputerUniqueHash { get; set; }

        /// <summary>
        /// Имя контейнера
        /// </summary>
        public string ContainerName { get; set; }

        /// <summary>
        /// Серийный номер контейнера
        /// </summary>
        public string ContainerSerialNumber { get; set; }

        /// <summary>
        /// Cубъект сертификата, который читается из контейнера
        /// </summary>
        public string CertificateSubject { get; set; }

        /// <summary>
        /// Stores the reference as given, without copying or checking for null.
        /// </summary>
        public void SetPdf(byte[] pdf) => _pdf = pdf;

        /// <summary>
        /// Optional link to the source package. A null PackageId means the job is not tied to one.
        /// </summary>
        [ForeignKey(nameof(PackageId))]
        public Package Package { get; set; }

        public int? PackageId { get; set; }

        /// <summary>
        /// Only "Да" for NormalCompleted counts as success here. Every other status shows "Нет".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (string.IsNullOrEmpty(PrinterName) == false)
                sb.AppendLine($"Наименование принтера: {PrinterName}");

            if (string.IsNullOrEmpty(DocumentName) == false)
                sb.AppendLine($"Наименование документа: {DocumentName}");

            sb.AppendLine($"Кол-во страниц : {PagesCount}");

            if (Reason.HasValue)
                sb.AppendLine($"Причина доп. печати: {Reason.Value.GetDescription()}");

            sb.AppendLine($"Успешно: {(PrintDocumentStatus == Common.Infrastructure.Enums.PrintDocumentStatus.NormalCompleted ? "Да" : "Нет")}");

            return sb.ToString();
        }

        #region Equals

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type check, so a subclass instance never equals a base instance.
            if (obj.GetType() != typeof(PrintDocumentInfo))
                return false;

            return Equals((PrintDocumentInfo)obj);
        }

        public bool Equals(PrintDocumentInfo other)
        {
            if (ReferenceEquals(null, other))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Id is private-set and assigned only in the constructor, so these fields do not
            // change after creation and the hash stays stable.
            return other.Id.Equals(Id) && Equals(other.DocumentName, DocumentName);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same fields as Equals, so equal objects always get the same hash.
                return (Id.GetHashCode() * 397) ^ (DocumentName != null ? DocumentName.GetHashCode() : 0);
            }
        }

        #endregion
    }
}
