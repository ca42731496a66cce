/*
 * Subjects are equal by Id alone, and the hash comes from Id.
 */
using System.Collections.Generic;
using Scanner.Core.Entities;

namespace Scanner.Engine.Helpers
{
    internal class SubjectEqualityComparer : IEqualityComparer<Subject>
    {
        public bool Equals(Subject x, Subject y)
        {
            // A null on either side gives false, both null included.
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(Subject obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
