/*
 * Wraps one map node; two iterators are equal when they share it.
 */
namespace cliext.impl
{
    internal struct MapIterator
    {
        internal MapNode _Mynode;

        public bool equal_to(ref MapIterator _Right)
        {
            return _Mynode == _Right._Mynode;
        }
    }
}
