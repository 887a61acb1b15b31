using System;
using System.Runtime.CompilerServices;
using CrtImplementationDetails;
using Xunit;

// Module start-up and shut-down; a test that shuts the module down does it in a second AppDomain.
public unsafe class ModuleTests
{
    public class Sink : MarshalByRefObject
    {
        public string Log { get; private set; } = "";

        public void Add(string text) { Log += text; }
    }

    static void Record(string text) { ((Sink)AppDomain.CurrentDomain.GetData("sink")).Add(text); }

    static void First() { Record("1"); }

    static void Middle() { Record("2"); }

    static void Last() { Record("3"); }

    // Mono runs a module's constructor in a domain when it compiles the module's code there; code already
    // compiled in another domain is shared, so the domain loads the module as the runtime does on first use.
    static void LoadModule() { RuntimeHelpers.RunModuleConstructor(typeof(Module1).Module.ModuleHandle); }

    static string RunInSecondDomain(CrossAppDomainDelegate callback)
    {
        Sink sink = new Sink();
        AppDomain domain = AppDomain.CreateDomain("second", null, AppDomain.CurrentDomain.SetupInformation);
        domain.SetData("sink", sink);
        domain.DoCallBack(LoadModule);
        domain.DoCallBack(callback);
        AppDomain.Unload(domain);
        return sink.Log;
    }

    [Fact]
    public void ModuleIsInitializedWhenLoaded()
    {
        LoadModule();
        Assert.Equal(1, Module1.Initialized);
        Assert.Equal(Progress.Finished, Module1.InitializedVtables);
        Assert.Equal(Progress.Finished, Module1.InitializedNative);
        Assert.Equal(Progress.Finished, Module1.InitializedPerProcess);
        Assert.Equal(Progress.Finished, Module1.InitializedPerAppDomain);
        Assert.True(Module1.DefaultDomainInitializedPerProcess);
        Assert.True(Module1.DefaultDomainEntered);
        Assert.True(Module1.__onexitbegin_m != null);
        Assert.Equal(32uL, Module1.__exit_list_size);
        Assert.True(Module1.__onexitbegin_app_domain != null);
    }

    static void AddExitFunctions()
    {
        Module1._atexit_m(&First);
        for (int i = 0; i < 39; i++)
        {
            Module1._atexit_m(&Middle);
        }
        Module1._atexit_m(&Last);
    }

    [Fact]
    public void ExitFunctionsRunOnceLastAddedFirstWhenTheDomainUnloads()
    {
        Assert.Equal("3" + new string('2', 39) + "1", RunInSecondDomain(AddExitFunctions));
    }

    static void ShutDownTwice()
    {
        Module1._atexit_m(&First);
        Module1.DomainUnload(null, EventArgs.Empty);
        Module1.DomainUnload(null, EventArgs.Empty);
        Record(" process=" + Module1.DefaultDomainInitializedPerProcess + " domains=" + Module1.AllDomainsCount + " lock=" + Module1._lock_IsInitialized());
    }

    [Fact]
    public void ShutDownRunsOnceAndFreesTheLock()
    {
        Assert.Equal("1 process=False domains=0 lock=False", RunInSecondDomain(ShutDownTwice));
    }

    static void LockCountReturnsToZero()
    {
        Module1.DomainUnload(null, EventArgs.Empty);
        Module1._lock_AddRef();
        Module1._lock_AddRef();
        Record(" " + Module1.__global_lock() + Module1.__global_unlock());
        Module1._lock_RemoveRef();
        Record(" " + Module1._lock_IsInitialized());
        Module1._lock_RemoveRef();
        Record(" " + Module1._lock_IsInitialized() + Module1.__global_lock() + Module1.__global_unlock());
    }

    [Fact]
    public void GlobalLockIsFreedWhenItsCountReturnsToZero()
    {
        Assert.Equal(" TrueTrue True FalseFalseFalse", RunInSecondDomain(LockCountReturnsToZero));
    }
}
