// Stand-in for BinaryDelegate of STL/CLR.
namespace Microsoft.VisualC.StlClr
{
    public delegate TResult BinaryDelegate<TArg1, TArg2, TResult>(TArg1 _Left, TArg2 _Right);
}
