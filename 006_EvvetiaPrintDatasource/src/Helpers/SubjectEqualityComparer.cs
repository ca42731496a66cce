/*
 * Compares subjects by SubjectCode alone, with a null on either side, even both, unequal. The hash
 * is the code's own hash.
 */
using System.Collections.Generic;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Datasource.Helpers
{
    internal class SubjectEqualityComparer : IEqualityComparer<Subject>
    {
        public bool Equals(Subject x, Subject y)
        {
            if ((x == null) || (y == null))
                return false;

            return x.SubjectCode == y.SubjectCode;
        }

        public int GetHashCode(Subject obj) => obj.SubjectCode.GetHashCode();
    }
}
