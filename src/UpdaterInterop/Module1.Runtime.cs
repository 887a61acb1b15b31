// class Module1: the C++/CLI module start-up and shut-down members that Module1.cs calls

using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;

namespace System.Runtime.CompilerServices
{
    // net48 lacks it; the compiler emits the marked method as the module constructor.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

internal partial class Module1
{
    [FixedAddressValueType]
    internal static bool DefaultDomainInitializedPerProcess;
    [FixedAddressValueType]
    internal static bool DefaultDomainInitializedNative;
    [FixedAddressValueType]
    internal static bool InitializedNativeFromCCTOR;
    [FixedAddressValueType]
    internal static bool DefaultDomainEntered;
    [FixedAddressValueType]
    internal static int AllDomainsCount;
    [FixedAddressValueType]
    internal static unsafe void* gk;
    [FixedAddressValueType]
    internal static unsafe void* go;
    [FixedAddressValueType]
    internal static ulong gl;
    [FixedAddressValueType]
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    [FixedAddressValueType]
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    [FixedAddressValueType]
    internal static PostRawDllMain postRawDllMain;

    // The module constructor
    [ModuleInitializer]
    [SecurityCritical]
    internal static unsafe void cctor()
    {
        ResetInitialized();
        ResetUninitialized();
        ResetIsDefaultDomain();
        ResetInitializedVtables();
        ResetInitializedNative();
        ResetInitializedPerProcess();
        ResetInitializedPerAppDomain();
        LanguageSupport languageSupport;
        ConstructLanguageSupport(&languageSupport);
        try
        {
            Initialize(&languageSupport);
        }
        finally
        {
            DestructLanguageSupport(&languageSupport);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DefaultDomainHasPerProcess() { return true; }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DefaultDomainHasNative() { return false; }

    [SecurityCritical]
    internal static unsafe void DefaultDomainInitialize()
    {
        int token = typeof(Module1).GetMethod(nameof(DefaultDomainDoNothing), BindingFlags.NonPublic | BindingFlags.Static).MetadataToken;
        ((delegate*<void*, int>)ResolveMethod((delegate*<void*>)token))(null);
        DefaultDomainEntered = true;
    }

    [SecurityCritical]
    internal static unsafe void _Initialize(LanguageSupport* p)
    {
        IsDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        SetErrorMessage((gcroot_String*)p, "The C++ module failed to load during vtable initialization.\n");
        InitializedVtables = Progress.Started;
        InitializedVtables = Progress.Finished;
        if (DefaultDomainNeedsInitialization())
        {
            InitializeDefaultAppDomain(p);
        }
        SetErrorMessage((gcroot_String*)p, "The C++ module failed to load during native initialization.\n");
        InitializedNative = Progress.Started;
        InitializedNative = Progress.Finished;
        SetErrorMessage((gcroot_String*)p, "The C++ module failed to load during process initialization.\n");
        InitializedPerProcess = Progress.Started;
        _initatexit_m();
        fixed (PostRawDllMain* post = &postRawDllMain)
        {
            ConstructPostRawDllMain(post);
        }
        RegisterPostRawDllMainDestructor();
        InitializedPerProcess = Progress.Finished;
        DefaultDomainInitializedPerProcess = true;
        SetErrorMessage((gcroot_String*)p, "The C++ module failed to load during appdomain initialization.\n");
        InitializedPerAppDomain = Progress.Started;
        _initatexit_app_domain();
        InitializedPerAppDomain = Progress.Finished;
        Initialized = 1;
        InitializeUninitializer(p);
    }

    [SecurityCritical]
    internal static unsafe void UninitializeDefaultDomain()
    {
        if (DefaultDomainNeedsUninitialization())
        {
            _UninitializeDefaultDomain(null);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static object ml()
    {
        ValueType handle = mi();
        return handle != null ? ((GCHandle)handle).Target : null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void mk(object value)
    {
        gm = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void mm()
    {
        ValueType handle = mi();
        if (handle != null)
        {
            ((GCHandle)handle).Free();
            gm = null;
        }
    }

    internal static void DestructPostRawDllMainAtExit() { DestructPostRawDllMain(); }

    [SecurityCritical]
    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        int result = -1;
        if (ms())
        {
            try
            {
                void** begin = (void**)DecodePointer(gk);
                void** end = (void**)DecodePointer(go);
                ulong count = (ulong)(end - begin);
                if (count == gl)
                {
                    IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((long)(2 * gl * (ulong)sizeof(void*))));
                    begin = (void**)grown.ToPointer();
                    end = begin + count;
                    gl *= 2;
                    gk = EncodePointer(begin);
                }
                *end++ = EncodePointer(func);
                go = EncodePointer(end);
                result = 0;
            }
            finally
            {
                mt();
            }
        }
        return result;
    }

    // Runs an exit list, last added first, then frees it.
    [SecurityCritical]
    internal static unsafe void _exit_list_run(void* begin, void* end)
    {
        void** first = (void**)DecodePointer(begin);
        for (void** last = (void**)DecodePointer(end); --last >= first;)
        {
            ((delegate*<void>)DecodePointer(*last))();
        }
        Marshal.FreeHGlobal(new IntPtr(first));
    }

    [SecurityCritical]
    internal static unsafe void _app_exit_callback()
    {
        if (__exit_list_size_app_domain != 0)
        {
            _exit_list_run(__onexitbegin_app_domain, __onexitend_app_domain);
            __onexitbegin_app_domain = null;
            __onexitend_app_domain = null;
            __exit_list_size_app_domain = 0;
            mv();
        }
    }

    [SecurityCritical]
    internal static unsafe void _exit_callback()
    {
        if (gl != 0)
        {
            _exit_list_run(gk, go);
            gk = null;
            go = null;
            gl = 0;
            mv();
        }
    }
}
