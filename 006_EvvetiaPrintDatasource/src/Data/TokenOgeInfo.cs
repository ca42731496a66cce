using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Evvetia.Crypto.Rsa.Entities;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Holds one stored container of OGE tokens together with the name of the file it was loaded
    /// from.
    /// </summary>
    public class TokenOgeInfo
    {
        /// <summary>
        /// Уникальный идентификатор (не заполняется)
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }

        /// <summary>
        /// Закодированные байты Токенов ОГЭ
        /// </summary>
        public OgeTokenContainer OgeTokenConatiner { get; set; }

        /// <summary>
        /// Имя файла
        /// </summary>
        public string OgeTokenFileName { get; set; }
    }
}
