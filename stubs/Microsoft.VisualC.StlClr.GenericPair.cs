// Stand-in for GenericPair of STL/CLR.
namespace Microsoft.VisualC.StlClr
{
    public class GenericPair<TValue1, TValue2>
    {
        public TValue1 first;
        public TValue2 second;

        public GenericPair(TValue1 _Val1, TValue2 _Val2)
        {
            first = _Val1;
            second = _Val2;
        }
    }
}
