using System;
using System.Text;
using Evvetia.Entities.Packages;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Пакет для загрузки структуры
    /// </summary>
    [Serializable]
    public class FullPackage
    {
        /// <summary>
        /// Shares its primary key with ExamInfo, so each exam holds at most one full package.
        /// </summary>
        [Key]
        [ForeignKey("ExamInfo")]
        public Guid ExamInfoId { get; set; }

        public ExamInfo ExamInfo { get; set; }

        public string FullPackageFileName { get; set; }

        /// <summary>
        /// Код региона
        /// </summary>
        public int RegionCode { get; set; }

        /// <summary>
        /// Дата проведения экзамена (ДД.ММ.ГГГГ)
        /// </summary>
        public DateTime ExamDate { get; set; }

        /// <summary>
        /// Код предмета
        /// </summary>
        public int SubjectCode { get; set; }

        /// <summary>
        /// Количество зашифрованных пакетов
        /// </summary>
        public int PackageCount { get; set; }

       /// <summary>
        /// MD5-хэш зашифрованных данных
        /// </summary>
        public string DataMd5Hash { get; set; }

        /// <summary>
        /// MD5-хэш файла
        /// </summary>
        public string FileMd5Hash { get; set; }

        /// <summary>
        /// Дата загрузки зашифрованных пакетов
        /// </summary>
        public DateTime LoadDate { get; set; }

        public FullPackage()
        {
        }

        /// <summary>
        /// Codes are padded to two digits, for example region 7 prints as "07". Each line starts
        /// with a newline so the text can be appended straight after another message.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // Hashes, counts and dates are left out of this text.
            sb.AppendFormat("\nИмя интернет-пакета - {0} ", FullPackageFileName);
            sb.AppendFormat("\nРегион - {0:00} ", RegionCode);
            sb.AppendFormat("\nПредмет - {0:00} ", SubjectCode);
            return sb.ToString();
        }

    }
}
