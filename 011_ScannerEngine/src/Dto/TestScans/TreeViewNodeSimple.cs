/*
 * Subtype of TreeViewNode that adds no members; only its type differs.
 */
namespace Scanner.Engine.Dto.TestScans
{
    public class TreeViewNodeSimple : TreeViewNode
    {
    }
}
