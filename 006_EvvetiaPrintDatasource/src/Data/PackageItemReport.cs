using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// One row in the list of downloaded packages. Text fields start as empty strings, so the form
    /// never shows null.
    /// </summary>
    public class PackageItemReport : GuidEntity
    {
        public PackageItemReport()
        {
            UploadDate = Name = Used = String.Empty;
        }

        /// <summary>
        /// Many rows belong to one protocol, linked by its ExamInfoId key.
        /// </summary>
        [ForeignKey("EvvetiaProtokolData")]
        public Guid EvvetiaProtocolDataKey { get; set; }

        public EvvetiaProtokolData EvvetiaProtokolData { get; set; }

        /// <summary>
        /// Описание пакета (Дата загрузки)
        /// </summary>
        public string UploadDate { get; set; }

        /// <summary>
        /// Наименование пакета
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Из пакета было показано КИМов
        /// </summary>
        public string Used { get; set; }
    }
}
