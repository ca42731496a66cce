/*
 * Compares two Core auditory entities by code, printed count, expected blank counts and the
 * Aborted, Absence and Deleted values.
 */
using Scanner.Core.Entities;

namespace Scanner.Engine.Extensions
{
    public static class AuditoryExtensions
    {
        public static bool IsEquals(this Auditory x, Auditory y)
        {
            // A null on either side gives false, even when both are null. Nullable counts match
            // when both are null.
            if (x == null || y == null) return false;
            return x.Code == y.Code &&
                   x.Printed == y.Printed && x.ExpectedBr == y.ExpectedBr && x.ExpectedA1 == y.ExpectedA1 &&
                   x.ExpectedA2Sh1 == y.ExpectedA2Sh1 && x.ExpectedA2Sh2 == y.ExpectedA2Sh2 &&
                   x.ExpectedA2Additional == y.ExpectedA2Additional && x.Aborted == y.Aborted &&
                   x.Absence == y.Absence && x.Deleted == y.Deleted;
        }

    }
}
