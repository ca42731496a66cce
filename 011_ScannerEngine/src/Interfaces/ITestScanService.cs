using System.Collections.Generic;
using Scanner.Engine.Dto;
using Scanner.Engine.Dto.TestScans;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис загрузки результатов тестового сканирования
    /// </summary>
    public interface ITestScanService
    {
        /// <summary>
        /// Получить статистику из пакета данных результата тестового сканирования
        /// </summary>
        /// <param name="station">Станция</param>
        /// <param name="exam">Экзамен</param>
        /// <param name="scans">Набор данных с информацией о сканированиях</param>
        /// <param name="mandBlankTypes">Обязательные типы бланков</param>
        /// <returns>Статистика</returns>
        TestScanStatistic GetStatistic(Station station, ExamView exam, IEnumerable<Scan> scans, List<BlankType> mandBlankTypes);
    }
}
