/*
 * Defines ordering and key access for a map of CPSLibraryPtr keys to CPSLibraryImpl values. Keys
 * are compared with a supplied predicate or, by default, NativeMethods.LessThan. Pair comparison
 * applies that predicate to keys only, and _Multi is false in both constructors.
 */
using Microsoft.VisualC.StlClr;

namespace cliext.impl
{
    // basic map definitions
    internal class MapTraits
    {
        internal BinaryDelegate<CPSLibraryPtr, CPSLibraryPtr, bool> comp;
        internal bool _Multi;

        public MapTraits(BinaryDelegate<CPSLibraryPtr, CPSLibraryPtr, bool> _Pred)
        {
            comp = _Pred;
            _Multi = false;
        }

        public MapTraits()
        {
            comp = new BinaryDelegate<CPSLibraryPtr, CPSLibraryPtr, bool>(NativeMethods.LessThan);
            _Multi = false;
        }

        public BinaryDelegate<CPSLibraryPtr, CPSLibraryPtr, bool> key_comp()
        {
            return comp;
        }

        public BinaryDelegate<GenericPair<CPSLibraryPtr, CPSLibraryImpl>, GenericPair<CPSLibraryPtr, CPSLibraryImpl>, bool> value_comp()
        {
            // The delegate is bound to this instance, so it uses whatever comp holds when it is
            // called.
            return new BinaryDelegate<GenericPair<CPSLibraryPtr, CPSLibraryImpl>, GenericPair<CPSLibraryPtr, CPSLibraryImpl>, bool>(_Value_compare);
        }

        public static CPSLibraryPtr get_key(ref GenericPair<CPSLibraryPtr, CPSLibraryImpl> _Val)
        {
            return _Val.first;
        }

        public static void unmake_value(ref GenericPair<CPSLibraryPtr, CPSLibraryImpl> _Val)
        {
            // Only the key is unmade, and the CPSLibraryImpl is left alone; Destroy disposes it
            // separately.
            ValueHelper.unmake_value(ref _Val.first);
        }

        internal bool _Value_compare(GenericPair<CPSLibraryPtr, CPSLibraryImpl> _Left, GenericPair<CPSLibraryPtr, CPSLibraryImpl> _Right)
        {
            // Two pairs with the same pointer and different impls compare as equivalent, because
            // only first is compared.
            return comp(_Left.first, _Right.first);
        }
    }
}
