/*
 * Keeps sessions in a circular singly linked list sorted by comp, with _Myhead as a sentinel that
 * is both start and end. _Before finds where a key belongs and _Equal tests whether the next node
 * holds it. find, insert and erase build on that pair, so each walks from the head in linear time.
 */
using Microsoft.VisualC.StlClr;
using cliext.impl;

namespace cliext
{
    /// <summary>
    /// Map of library pointer to session: a chain of nodes in key order, from and to _Myhead.
    /// </summary>
    internal class CPSLibraryMap : MapTraits
    {
        internal MapNode _Myhead = new MapNode();

        public CPSLibraryMap()
        {
            // An empty map is the sentinel linked to itself, so every walk stops at once.
            _Myhead._Next = _Myhead;
        }

        public MapIterator find(CPSLibraryPtr _Keyval)
        {
            MapIterator _Where = new MapIterator();
            _Where._Mynode = _Before(_Keyval)._Next;
            if (!_Equal(_Where._Mynode, _Keyval))
                _Where._Mynode = _Myhead;
            return _Where;
        }

        public void insert(ref GenericPair<MapIterator, bool> _Result, GenericPair<CPSLibraryPtr, CPSLibraryImpl> _Val)
        {
            MapNode _Prev = _Before(get_key(ref _Val));
            // Without _Multi, a present key is not replaced: the result points at the existing
            // node and reports false.
            bool _Added = _Multi || !_Equal(_Prev._Next, get_key(ref _Val));
            if (_Added)
                _Prev._Next = new MapNode { _Value = _Val, _Next = _Prev._Next };
            MapIterator _Where = new MapIterator();
            _Where._Mynode = _Prev._Next;
            _Result = new GenericPair<MapIterator, bool>(_Where, _Added);
        }

        public int erase(CPSLibraryPtr _Keyval)
        {
            MapNode _Prev = _Before(_Keyval);
            int _Count = 0;
            // Equal keys sit together after _Prev, so the loop unlinks and counts each in turn,
            // returning 0 when the key is absent.
            for (; _Equal(_Prev._Next, _Keyval); ++_Count)
            {
                unmake_value(ref _Prev._Next._Value);
                _Prev._Next = _Prev._Next._Next;
            }
            return _Count;
        }

        // the last node ordered before the key
        MapNode _Before(CPSLibraryPtr _Keyval)
        {
            MapNode _Node = _Myhead;
            while (_Node._Next != _Myhead && comp(get_key(ref _Node._Next._Value), _Keyval))
                _Node = _Node._Next;
            return _Node;
        }

        bool _Equal(MapNode _Node, CPSLibraryPtr _Keyval)
        {
            // _Before already skipped smaller keys, so a node key not greater than the key is
            // equal; for keys p, p+1 and p+2, looking up p+1 stops at p.
            return _Node != _Myhead && !comp(_Keyval, get_key(ref _Node._Value));
        }
    }
}
