using Microsoft.VisualC.StlClr;

namespace cliext.impl
{
    /// <summary>
    /// One map entry and its link to the next in key order.
    /// </summary>
    internal class MapNode
    {
        internal GenericPair<CPSLibraryPtr, CPSLibraryImpl> _Value;
        internal MapNode _Next;
    }
}
