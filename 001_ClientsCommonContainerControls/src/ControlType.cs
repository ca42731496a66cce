/*
 * Lists control kinds, each with a Description attribute; None is the zero default value.
 */
using System.ComponentModel;

namespace Clients.Common.ContainerControls
{
    public enum ControlType
    {
        [Description("Надо указать ControlType")]
        None = 0,
        [Description("Контрол загрузки токена ОГЭ")]
        TokenOgeUpload = 1,
        [Description("Контрол Типа носителя")]
        SourceType = 2
    }
}
