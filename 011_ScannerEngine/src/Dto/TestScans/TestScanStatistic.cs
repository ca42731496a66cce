/*
 * Summarizes a test scan with counts and a tree of check-result nodes. HasNoBad is true unless
 * some node returned by GetAllNodes has state Bad, and it is also true for an empty tree.
 */
using System.Collections.Generic;
using System.Linq;
using Scanner.Engine.Extensions;

namespace Scanner.Engine.Dto.TestScans
{
    public class TestScanStatistic
    {
        public int AuditoryCount { get; set; }

        public int WorksCount { get; set; }

        public List<TreeViewNode> Roots { get; set; }

        public TestScanStatistic()
        {
            Roots = new List<TreeViewNode>();
        }

        public bool HasNoBad()
        {
            return Roots.GetAllNodes()
                .All(n => n.State != Evvetia.ValidationMessage.Enums.CheckRuleResult.Bad);
        }
    }
}
