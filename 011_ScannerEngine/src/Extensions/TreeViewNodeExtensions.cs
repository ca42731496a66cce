/*
 * Flattens a tree of nodes into one list.
 */
using Scanner.Engine.Dto.TestScans;
using System.Collections.Generic;

namespace Scanner.Engine.Extensions
{
    public static class TreeViewNodeExtensions
    {
        /// <summary>
        /// Each level is added before descending. Roots A and B, with A holding A1 and A2 and A1
        /// holding A1a, give A, B, A1, A2, A1a. Every Nodes list must be non-null.
        /// </summary>
        public static List<TreeViewNode> GetAllNodes(this List<TreeViewNode> self)
        {
            List<TreeViewNode> result = new List<TreeViewNode>();
            result.AddRange(self);

            foreach (TreeViewNode item in self)
            {
                result.AddRange(GetAllNodes(item.Nodes));
            }
            return result;
        }
    }

}
