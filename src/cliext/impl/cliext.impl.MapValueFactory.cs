using Microsoft.VisualC.StlClr;

namespace cliext.impl
{
    internal static class MapValueFactory
    {
        /// <summary>
        /// Pairs a library pointer with its session as the value a map node stores.
        /// </summary>
        public static GenericPair<CPSLibraryPtr, CPSLibraryImpl> make_value(CPSLibraryPtr _Key, CPSLibraryImpl _Mapped)
        {
            return new GenericPair<CPSLibraryPtr, CPSLibraryImpl>(_Key, _Mapped);
        }
    }
}
