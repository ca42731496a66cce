using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Информация о станции
    /// </summary>
    public class StationInfo
    {
        /// <summary>
        /// Ключ-идентификатор (Угил)
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }

        /// <summary>
        /// Код региона
        /// </summary>
        public int RegionCode { get; set; }

        /// <summary>
        /// Код ГЭК, ГЭК (регион подключения)
        /// </summary>
        public int MsuCode { get; set; }

        /// <summary>
        /// Код ППЭ
        /// </summary>
        public int StationCode { get; set; }

        /// <summary>
        /// Позиция принтера, прикрепленного к ППЭ
        /// </summary>
        public int PositionNumber { get; set; }

        /// <summary>
        /// Используется ли принтер, прикрепленный к ППЭ, в качестве резервного, зарезервированного за ГЭК
        /// </summary>
        public bool IsReserve { get; set; }

        /// <summary>
        /// Закрыт ли ППЭ (становится недоступным для выбора и печати в случае блокировки ГЭК при работе в режиме негласного наблюдения)
        /// true - закрыт
        /// false - с ним можно работать
        /// </summary>
        public bool IsLocked { get; set; }
    }
}
