using Evvetia.Crypto.Interfaces;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис авторизации на основе СКЗИ
    /// </summary>
    public interface ITokenReader
    {
        /// <summary>
        /// Получить провайдер СКЗИ по имени файла ключа
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        ICspProvider Read(string fileName);
    }
}
