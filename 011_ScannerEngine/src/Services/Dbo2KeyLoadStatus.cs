/*
 * Lists the ways loading a DBO-2 key can fail. Each value carries a Description text with an error
 * code, shown to the user.
 */
using System.ComponentModel;

namespace Scanner.Engine.Services
{
    /// <summary>
    /// Статус процесса загрузки ключа для ДБО-2
    /// </summary>
    public enum Dbo2KeyLoadStatus
    {
        /// <summary>
        /// FormatError is the first member, so it has the value zero and is the default of an unset
        /// Dbo2KeyLoadStatus.
        /// </summary>
        [Description("Код ошибки 101. Ошибка загрузки ключа для ДБО№2. Неправильный формат ключа")]
        FormatError,
        [Description("Код ошибки 104. Ключ для ДБО№2 предназначен для другого региона. Загрузите ключ для своего региона или исправьте регион")]
        RegionError,
        [Description("Код ошибки 105. Ключ для ДБО№2 предназначен для другого ППЭ. Загрузите ключ своего ППЭ или исправьте код ППЭ")]
        StationError,
        [Description("Код ошибки 106. Регистрационные сведения о станции отсутствуют. Необходимо использовать зарегистрированную станцию или зарегистрировать текущую станцию")]
        RegistrationError
    }
}
