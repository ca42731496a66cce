using Evvetia.Entities.Packages;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Many packages can point at one ExamInfo. The number key comes from IdentityEntity, and
    /// ExamInfoId is the foreign key.
    /// </summary>
    [Serializable]
    public class Package : IdentityEntity
    {
        [ForeignKey("ExamInfo")]
        public Guid ExamInfoId { get; set; }

        /// <summary>
        /// Информация об экзамене
        /// </summary>
        public ExamInfo ExamInfo { get; set; }

        /// <summary>
        /// Имя файла пакета с КИМами
        /// </summary>
        public string PackageFileName { get; set; }

        /// <summary>
        /// Тип пакета: Обычный/Замена
        /// </summary>
        public PackageType PackageType { get; set; }

        /// <summary>
        /// Код региона
        /// </summary>
        public int RegionCode { get; set; }

        /// <summary>
        /// Код предмета
        /// </summary>
        public int SubjectCode { get; set; }

        /// <summary>
        /// Номер пакета
        /// </summary>
        public string PackageNumber { get; set; }

        /// <summary>
        /// Хэш страницы с номером пакета
        /// </summary>
        public string PackageHash { get; set; }

        /// <summary>
        /// Количество КИМов в зашифрованном пакете
        /// </summary>
        public int EvvetiaCount { get; set; }

        /// <summary>
        /// Same layout as FullPackage.ToString: a leading newline on each line and two-digit codes,
        /// for example subject 2 prints as "02".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("\nИмя пакета - {0} ", PackageFileName);
            sb.AppendFormat("\nРегион - {0:00} ", RegionCode);
            sb.AppendFormat("\nПредмет - {0:00} ", SubjectCode);
            return sb.ToString();
        }
    }
}
