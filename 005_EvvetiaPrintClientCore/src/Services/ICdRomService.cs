using System.Collections.Generic;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Сервис работы со съемными носителями
/// </summary>
public interface ICdRomService
{
    /// <summary>
    /// Выдает коллекцию приводов или съемных дисков
    /// </summary>
    /// <returns>M:\\ Ж</returns>
    List<string /*drive*/> GetCdRomes();
}
