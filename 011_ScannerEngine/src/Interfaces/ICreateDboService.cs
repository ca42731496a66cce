using System.Threading.Tasks;
using Evvetia.Common.Infrastructure.Enums.Common;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// SetStationInfo should be called before the create methods so the station data is known.
    /// </summary>
    public interface ICreateDboService
    {
        /// <summary>
        /// Создание тестового
        /// </summary>
        /// <param name="standart"></param>
        /// <returns></returns>
        byte[] CreateTestDbo2(BlankKind standart);
        /// <summary>
        /// Установка данных о станции
        /// </summary>
        /// <param name="examInfo"></param>
        void SetStationInfo(Station examInfo);
        /// <summary>
        /// Создание ДБО
        /// </summary>
        /// <param name="standart"></param>
        /// <param name="isApprobation"></param>
        /// <param name="nums"></param>
        /// <returns></returns>
        Task<byte[]> CreateDbo2(BlankKind standart, bool isApprobation, string[] nums);
    }
}
