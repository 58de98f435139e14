/*
 * Tests the session registry and its map: one session per native address, Destroy and Dispose
 * releasing the PowerShell instance and the error text, StopAsyncCommand ending a running
 * pipeline, and the ordering MapTraits supplies. Private fields are reached through reflection.
 */
using System.Management.Automation;
using System.Reflection;
using System.Runtime.InteropServices;
using cliext.impl;
using Xunit;

// Each test allocates its own library objects: the registry is shared.
public unsafe class CPSLibraryImplTests
{
    static FieldInfo Field(string name) => typeof(CPSLibraryImpl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

    [Fact]
    public void RegistryKeepsOneSessionPerPointer()
    {
        // CPSCmdLib is an empty struct of size 1, so p to p+3 are four distinct addresses in the
        // block and nothing is dereferenced.
        CPSCmdLib* p = (CPSCmdLib*)NativeMemory.Alloc(4);
        // Creating out of address order makes inserts land at the end, start and middle of the
        // sorted list.
        CPSLibraryImpl.Create(p + 2);
        CPSLibraryImpl.Create(p);
        CPSLibraryImpl.Create(p + 1);
        CPSLibraryImpl middle = CPSLibraryImpl.This(p + 1);
        CPSLibraryImpl.Create(p + 1);
        Assert.Same(middle, CPSLibraryImpl.This(p + 1));
        Assert.NotSame(middle, CPSLibraryImpl.This(p));
        Assert.True(middle.Exception() == null);

        CPSLibraryImpl.Destroy(p + 1);
        // p+3 has no session, and the test expects destroying it to leave the others alone.
        CPSLibraryImpl.Destroy(p + 3);
        Assert.Null(CPSLibraryImpl.This(p + 1));
        Assert.NotNull(CPSLibraryImpl.This(p));
        Assert.NotNull(CPSLibraryImpl.This(p + 2));
    }

    [Fact]
    public void DestroyFreesErrorTextAndSession()
    {
        CPSCmdLib* p = (CPSCmdLib*)NativeMemory.Alloc(1);
        CPSLibraryImpl.Create(p);
        CPSLibraryImpl impl = CPSLibraryImpl.This(p);
        PowerShell ps = (PowerShell)Field("m_ps").GetValue(impl);
        char* text = (char*)NativeMemory.Alloc(2);
        // The private field takes its pointer boxed with Pointer.Box.
        Field("m_pszException").SetValue(impl, Pointer.Box(text, typeof(char*)));
        Assert.True(impl.Exception() == text);

        CPSLibraryImpl.Destroy(p);
        Assert.True(impl.Exception() == null);
        // The test expects AddScript on the disposed instance to throw, showing that Destroy
        // disposed the session's PowerShell.
        Assert.Throws<PSObjectDisposedException>(() => ps.AddScript("1"));
    }

    [Fact]
    public void StopAsyncCommandStopsPipeline()
    {
        CPSLibraryImpl impl = new CPSLibraryImpl();
        PowerShell ps = (PowerShell)Field("m_ps").GetValue(impl);
        // BeginInvoke returns with the 30-second sleep still running, so the stop has a live
        // pipeline to end.
        ps.AddScript("Start-Sleep 30").BeginInvoke();

        impl.StopAsyncCommand();
        Assert.Equal(PSInvocationState.Stopped, ps.InvocationStateInfo.State);
    }

    [Fact]
    public void DisposeReleasesPowerShell()
    {
        CPSLibraryImpl impl = new CPSLibraryImpl();
        PowerShell ps = (PowerShell)Field("m_ps").GetValue(impl);

        impl.Dispose();
        Assert.Throws<PSObjectDisposedException>(() => ps.AddScript("1"));
    }

    [Fact]
    public void MapTraitsOrderByKey()
    {
        CPSCmdLib* p = (CPSCmdLib*)NativeMemory.Alloc(2);
        CPSLibraryPtr low = new CPSLibraryPtr(p), high = new CPSLibraryPtr(p + 1);
        MapTraits traits = new MapTraits();
        Assert.True(traits.key_comp()(low, high));
        Assert.False(traits.key_comp()(high, low));

        var left = MapValueFactory.make_value(low, null);
        var right = MapValueFactory.make_value(low, null);
        // With equal keys value_comp answers false, as a strict order must.
        Assert.False(traits.value_comp()(right, left));
        right.first = high;
        Assert.True(traits.value_comp()(left, right));

        // A comparer given to the constructor replaces address order; this one answers true for
        // any pair.
        Assert.True(new MapTraits((a, b) => true).key_comp()(high, low));
    }
}
