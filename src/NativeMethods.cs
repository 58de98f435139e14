/*
 * Orders library pointers by raw address and releases memory allocated through NativeMemory.
 */
using System.Runtime.InteropServices;

internal static unsafe class NativeMethods
{
    /// <summary>
    /// Orders library pointers by address.
    /// </summary>
    public static bool LessThan(CPSLibraryPtr _Left, CPSLibraryPtr _Right)
    {
        return _Left.m_pLibrary < _Right.m_pLibrary;
    }

    public static void delete(void* _Ptr, ulong _Size)
    {
        NativeMemory.Free(_Ptr);
    }
}
