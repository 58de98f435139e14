/*
 * Keeps a process-wide map from native library pointers to per-library managed state: a PowerShell
 * session, an optional COM console pointer and a native error string. Create adds an entry, This
 * looks one up, and Destroy frees the native state and removes the entry. Each of these locks the
 * shared map for the whole operation. Only Create builds the map, so it must run before This or
 * Destroy.
 */
using System;
using System.Management.Automation;
using msclr;
using cliext;
using cliext.impl;
using Microsoft.VisualC.StlClr;

internal partial class CPSLibraryImpl : IDisposable
{
    /// <summary>
    /// Null until the first Create, and shared by every library.
    /// </summary>
    static CPSLibraryMap m_mapImpl = null;

    PowerShell m_ps;
    /// <summary>
    /// Released with Marshal.Release and reset to null, so a second release skips it.
    /// </summary>
    unsafe IUnknown* m_punkConsole;
    /// <summary>
    /// Native buffer owned by this object; Destroy frees it, while Dispose does not.
    /// </summary>
    unsafe char* m_pszException;

    unsafe public CPSLibraryImpl()
    {
        m_punkConsole = null;
        m_pszException = null;
        m_ps = PowerShell.Create();
    }

    unsafe public static void Create(CPSCmdLib* pLibrary)
    {
        // Two first calls racing may each build a map, but only one is stored.
        if (m_mapImpl == null)
            System.Threading.Interlocked.CompareExchange(ref m_mapImpl, new CPSLibraryMap(), null);

        using (@lock mapLock = new @lock(m_mapImpl))
        {
            CPSLibraryPtr ptr = new CPSLibraryPtr(pLibrary);
            CPSLibraryImpl impl = new CPSLibraryImpl();
            GenericPair<CPSLibraryPtr, CPSLibraryImpl> val = MapValueFactory.make_value(ptr, impl);

            GenericPair<MapIterator, bool> pair = default(GenericPair<MapIterator, bool>);
            m_mapImpl.insert(ref pair, val);
        }
    }

    /// <summary>
    /// Frees the stored error text and disposes the session before erasing, because erase only
    /// drops the managed entry; an unknown pointer erases nothing.
    /// </summary>
    unsafe public static void Destroy(CPSCmdLib* pLibrary)
    {
        using (@lock mapLock = new @lock(m_mapImpl))
        {
            CPSLibraryPtr ptr = new CPSLibraryPtr(pLibrary);

            MapIterator it = m_mapImpl.find(ptr);
            // Find returns the head-node iterator when the key is absent, so an iterator on
            // _Myhead serves as the end marker.
            MapIterator end = new MapIterator();
            end._Mynode = m_mapImpl._Myhead;
            if (!it.equal_to(ref end))
            {
                if (it._Mynode._Value.second.m_pszException != null)
                {
                    NativeMethods.delete(it._Mynode._Value.second.m_pszException, 2UL);
                    it._Mynode._Value.second.m_pszException = null;
                }
                // Disposes the session and releases the console pointer.
                it._Mynode._Value.second.Dispose();
            }
            m_mapImpl.erase(ptr);
        }
    }

    unsafe public static CPSLibraryImpl This(CPSCmdLib* pLibrary)
    {
        using (@lock mapLock = new @lock(m_mapImpl))
        {
            CPSLibraryPtr ptr = new CPSLibraryPtr(pLibrary);

            MapIterator it = m_mapImpl.find(ptr);
            MapIterator end = new MapIterator();
            end._Mynode = m_mapImpl._Myhead;
            if (!it.equal_to(ref end))
            {
                // Returns the stored reference, and the lock is released on return, so callers use
                // the instance outside the lock.
                return it._Mynode._Value.second;
            }
            else
                return null;
        }
    }

    unsafe public char* Exception()
    {
        // The caller gets the buffer without ownership; it is null when no error text is stored.
        return m_pszException;
    }

    public void StopAsyncCommand()
    {
        m_ps.Stop();
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseResources();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    unsafe void ReleaseResources()
    {
        m_ps.Dispose();
        if (m_punkConsole != null)
        {
            System.Runtime.InteropServices.Marshal.Release((IntPtr)m_punkConsole);
            m_punkConsole = null;
        }
    }
}
