/*
 * Contract for tree-ordered rows: each node links to its parent and children and exposes expand
 * and visibility flags, a priority and a child index.
 */
using System.Collections.Generic;

namespace TeldaLio.Utilites.Interfaces
{
    public interface ICustomHierarchySort
    {
        bool IsHead { get; set; }
        bool HasExpander { get; }
        bool IsExpanded { get; set; }
        bool IsVisible { get; set; }
        ICustomHierarchySort Parent { get; set; }
        List<ICustomHierarchySort> Children { get; set; }
        ulong Priority { get; }
        int ChildIndex { get; }        
    }
}
