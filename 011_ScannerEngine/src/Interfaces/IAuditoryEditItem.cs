/*
 * DboValidationAttribute looks up this BlankSetType property by its name string.
 */
using Scheduler.Core.Enums;

namespace Scanner.Engine.Interfaces
{
    public interface IAuditoryEditItem
    {
        BlankSetType BlankSetType { get; set; }
    }
}
