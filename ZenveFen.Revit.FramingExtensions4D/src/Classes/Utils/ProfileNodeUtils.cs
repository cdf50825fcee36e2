/*
 * Reorders profile nodes: left-side nodes come first, in list order, and right-side nodes follow
 * in reverse list order. Nodes of neither subclass are dropped. For example, [L1, R1, L2, R2]
 * becomes [L1, L2, R2, R1]. The bottom and top overloads follow the same scheme.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileNodeUtils
    {
        public static List<BottomProfileNode> SortFromLeftToRight(List<BottomProfileNode> topProfileNodes)
        {
            var sorted = new List<BottomProfileNode>();

            topProfileNodes.FindAll(x => x is BottomLeftProfileNode).ForEach(y => sorted.Add(y));

            // Walking backward puts the last right node in the list right after the left nodes.
            for (int i = topProfileNodes.Count - 1; i >= 0; i--)
            {
                if (topProfileNodes[i] is BottomRightProfileNode)
                    sorted.Add(topProfileNodes[i]);
            }

            return sorted;
        }

        public static List<TopProfileNode> SortFromLeftToRight(List<TopProfileNode> topProfileNodes)
        {
            var sorted = new List<TopProfileNode>();

            topProfileNodes.FindAll(x => x is TopLeftProfileNode).ForEach(y => sorted.Add(y));

            // Same backward pass for TopRightProfileNode; an empty input gives an empty list.
            for (int i = topProfileNodes.Count - 1; i >= 0; i--)
            {
                if (topProfileNodes[i] is TopRightProfileNode)
                    sorted.Add(topProfileNodes[i]);
            }

            return sorted;
        }
    }
}
