using System;

namespace Evvetia.Print.Client.Core.Wizard.Enum;

/// <summary>
/// Состояние
/// </summary>
public enum PrintEvvetiaState
{
    /// <summary>
    /// None is the default value (0) before printing starts.
    /// </summary>
    None,

    /// <summary>
    /// Идет печать
    /// </summary>
    Printing,

    /// <summary>
    /// Печать на паузе
    /// </summary>
    Paused,

    /// <summary>
    /// 3 Подряд не удачные попытки печати
    /// </summary>
    Breaked,

    /// <summary>
    /// Waiting and Exit follow Breaked in declaration order; their numeric values depend on that
    /// order.
    /// </summary>
    Waiting,

    Exit
}
