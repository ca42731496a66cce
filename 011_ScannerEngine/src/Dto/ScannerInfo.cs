namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Информация о сканере
    /// </summary>
    public class ScannerInfo
    {
        /// <summary>
        /// Название/Уникальный идентификатор сканера
        /// </summary>
        public string ScannerName { get; set; }

        /// <summary>
        /// Признак корректности сканера
        /// </summary>
        public bool? IsChecked { get; set; }

        /// <summary>
        /// Сканер выбран для работы
        /// </summary>
        public bool? IsSelected { get; set; }

        /// <summary>
        /// Описание ошибки
        /// </summary>
        public string CheckError { get; set; }
    }
}
