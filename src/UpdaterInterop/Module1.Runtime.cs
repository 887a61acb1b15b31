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
    internal static unsafe void* __onexitbegin_m;
    [FixedAddressValueType]
    internal static unsafe void* __onexitend_m;
    [FixedAddressValueType]
    internal static ulong __exit_list_size;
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
    internal static object _lock_Get()
    {
        ValueType handle = _lock_handle();
        return handle != null ? ((GCHandle)handle).Target : null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void _lock_Set(object value)
    {
        _lock = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void _lock_Destruct()
    {
        ValueType handle = _lock_handle();
        if (handle != null)
        {
            ((GCHandle)handle).Free();
            _lock = null;
        }
    }

    internal static void DestructPostRawDllMainAtExit() { DestructPostRawDllMain(); }

    [SecurityCritical]
    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        int result = -1;
        if (__global_lock())
        {
            try
            {
                void** begin = (void**)DecodePointer(__onexitbegin_m);
                void** end = (void**)DecodePointer(__onexitend_m);
                ulong count = (ulong)(end - begin);
                if (count == __exit_list_size)
                {
                    IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((long)(2 * __exit_list_size * (ulong)sizeof(void*))));
                    begin = (void**)grown.ToPointer();
                    end = begin + count;
                    __exit_list_size *= 2;
                    __onexitbegin_m = EncodePointer(begin);
                }
                *end++ = EncodePointer(func);
                __onexitend_m = EncodePointer(end);
                result = 0;
            }
            finally
            {
                __global_unlock();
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
            __dealloc_global_lock();
        }
    }

    [SecurityCritical]
    internal static unsafe void _exit_callback()
    {
        if (__exit_list_size != 0)
        {
            _exit_list_run(__onexitbegin_m, __onexitend_m);
            __onexitbegin_m = null;
            __onexitend_m = null;
            __exit_list_size = 0;
            __dealloc_global_lock();
        }
    }
}
