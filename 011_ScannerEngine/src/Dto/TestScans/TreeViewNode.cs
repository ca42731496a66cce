/*
 * One node of a check-result tree, with a name, checked flag, result state, message, related scan
 * keys and child nodes. Nodes starts empty, while ScanKeys stays null until assigned.
 */
using System;
using System.Collections.Generic;
using Evvetia.ValidationMessage.Enums;

namespace Scanner.Engine.Dto.TestScans
{
    public class TreeViewNode
    {
        public string Name { get; set; }

        public bool IsChecked { get; set; }

        public CheckRuleResult State { get; set; }

        public string Message { get; set; }

        public List<Guid> ScanKeys { get; set; }

        public List<TreeViewNode> Nodes { get; set; }

        public TreeViewNode()
        {
            Nodes = new List<TreeViewNode>();
        }
    }
}
