using System;
using System.Threading.Tasks;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// When examId is omitted, the certificate is saved without a tie to an exam.
    /// </summary>
    public interface ICertificateService
    {
        /// <summary>
        /// Сохранение сертификата
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="station"></param>
        /// <param name="examId"></param>
        /// <returns></returns>
        CertPackage Save(string fileName, Station station, Guid? examId = null);

        /// <summary>
        ///  Получение сертификата
        /// </summary>
        /// <returns></returns>
        Task<CertPackage> Get();

        /// <summary>
        /// Удаление сертификата
        /// </summary>
        /// <param name="examId">ID экзамена</param>
        Task Delete(Guid examId);
    }
}
