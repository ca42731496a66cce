/*
 * Reasons for an extra print, each with a Russian Description for display. Default carries the
 * generic extra-print label.
 */
using System.ComponentModel;

namespace Evvetia.Print.Datasource.Enum
{
    public enum AdditionalPrintReason
    {
        [Description("Обнаружение брака КИМ участником")]
        Defect,
        [Description("Опоздание участника")]
        Delay,
        [Description("Порча КИМ участником")]
        Damage,
        [Description("Доп. печать")]
        Default
    }
}
