/// <summary>
/// The native library pointer, as the key of the session registry.
/// </summary>
internal unsafe struct CPSLibraryPtr
{
    internal CPSCmdLib* m_pLibrary;

    public CPSLibraryPtr(CPSCmdLib* pLibrary)
    {
        m_pLibrary = pLibrary;
    }
}
