// class Module1 static functions

using System;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using CrtImplementationDetails;

internal partial class Module1
{
    [FixedAddressValueType]
    internal static int Uninitialized;
    [FixedAddressValueType]
    internal static Progress InitializedNative;
    [FixedAddressValueType]
    internal static Progress InitializedPerAppDomain;
    [FixedAddressValueType]
    internal static int Initialized;
    [FixedAddressValueType]
    internal static bool IsDefaultDomain;
    [FixedAddressValueType]
    internal static Progress InitializedVtables;
    [FixedAddressValueType]
    internal static Progress InitializedPerProcess;
    [FixedAddressValueType]
    internal static unsafe void** __onexitend_app_domain;
    [FixedAddressValueType]
    internal static unsafe void* _lock;
    [FixedAddressValueType]
    internal static int _lock_ref_count;
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    [FixedAddressValueType]
    internal static unsafe void** __onexitbegin_app_domain;

    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUpdaterDLLLoaded(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsUpdaterDLLLoaded; }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInstallingUpdate(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsInstallingUpdate; }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUpdateReadyToInstall(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsUpdateReadyToInstall(); }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMarketingMessageReady(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsMarketingMessageReady(); }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNewVersionAvailable(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsNewVersionAvailable(); }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameMajorAvailable(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsSameMajorAvailable(); }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsProductKeySet(CManagedUpdater* p, ATL.CStringT* strKeyType)
    {
        string str = new string(GetString((ATL.CSimpleStringT*)strKeyType));
        return GetWrapper((gcroot_CWrapper*)p).IsProductKeySet(str);
    }

    internal static unsafe void SetProductActivation(CManagedUpdater* p, ATL.CStringT* strKey)
    {
        string str = new string(GetString((ATL.CSimpleStringT*)strKey));
        GetWrapper((gcroot_CWrapper*)p).ProductActivation = str;
    }

    internal static unsafe void SetProductKeyType(CManagedUpdater* p, ATL.CStringT* strKeyType)
    {
        string str = new string(GetString((ATL.CSimpleStringT*)strKeyType));
        GetWrapper((gcroot_CWrapper*)p).ProductKeyType = str;
    }

    internal static unsafe void SetDisableAutoUpdate(CManagedUpdater* p, [MarshalAs(UnmanagedType.U1)] bool bDisable)
    {
        GetWrapper((gcroot_CWrapper*)p).DisableAutoUpdate = bDisable;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetDisableAutoUpdate(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).DisableAutoUpdate; }

    internal static unsafe int GetStatus(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).Status; }

    internal static unsafe void ShowNotificationWindow(CManagedUpdater* p) { GetWrapper((gcroot_CWrapper*)p).ShowNotificationWindow(); }

    internal static unsafe void CloseNotificationWindow(CManagedUpdater* p, [MarshalAs(UnmanagedType.U1)] bool bOnUIThreadAlready, [MarshalAs(UnmanagedType.U1)] bool bDisableDWMTransitions)
    {
        GetWrapper((gcroot_CWrapper*)p).CloseNotificationWindow(bOnUIThreadAlready, bDisableDWMTransitions);
    }

    internal static unsafe void ShowStatusErrorWindow(CManagedUpdater* p) { GetWrapper((gcroot_CWrapper*)p).ShowStatusErrorWindow(); }

    internal static unsafe void ShowStatusPopupWindow(CManagedUpdater* p, [MarshalAs(UnmanagedType.U1)] bool bShowSpinner) { GetWrapper((gcroot_CWrapper*)p).ShowStatusPopupWindow(bShowSpinner); }

    internal static unsafe void HideStatusPopupWindow(CManagedUpdater* p, [MarshalAs(UnmanagedType.U1)] bool bDisableDWMTransitions)
    {
        GetWrapper((gcroot_CWrapper*)p).HideStatusPopupWindow(bDisableDWMTransitions);
    }

    internal static unsafe void DisableProductUpdating(CManagedUpdater* p) { GetWrapper((gcroot_CWrapper*)p).DisableProductUpdating(); }

    internal static unsafe void CheckServerForUpdateNow(CManagedUpdater* p) { GetWrapper((gcroot_CWrapper*)p).CheckServerForUpdateNow(); }

    internal static unsafe void InstallUpdateNow(CManagedUpdater* p) { GetWrapper((gcroot_CWrapper*)p).InstallUpdateNow(); }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPopupVisible(CManagedUpdater* p) { return GetWrapper((gcroot_CWrapper*)p).IsPopupVisible(); }

    internal static unsafe void SetHWndOwner(CManagedUpdater* p, HWND__* hOwner) { GetWrapper((gcroot_CWrapper*)p).HWndOwner = new IntPtr(hOwner); }

    internal static unsafe void ik(std.k* p) { }
		
	[SecuritySafeCritical]
    internal static unsafe CManagedUpdater.delegate_proxy_type ToDelegateProxy(gcroot_delegate_proxy_type* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		return (CManagedUpdater.delegate_proxy_type) gch.Target;
    }

	[SecuritySafeCritical]
    internal static unsafe CManagedUpdater.delegate_proxy_type GetDelegateProxy(gcroot_delegate_proxy_type* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		return (CManagedUpdater.delegate_proxy_type) gch.Target;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe gcroot_delegate_proxy_type* SetDelegateProxy(gcroot_delegate_proxy_type* p, CManagedUpdater.delegate_proxy_type t)
    {
		IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		gch.Target = t;
        return p;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe void FreeDelegateProxy(gcroot_delegate_proxy_type* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		gch.Free();
		*(long*)p = 0L;
    }

	[SecuritySafeCritical]
	[DebuggerStepThrough]
    internal static unsafe gcroot_delegate_proxy_type* AllocDelegateProxy(gcroot_delegate_proxy_type* p)
    {
        IntPtr hnd = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*)p = hnd.ToInt64();
        return p;
    }

	[SecuritySafeCritical]
    internal static unsafe UpdaterWrapperDotNet.CWrapper GetWrapper(gcroot_CWrapper* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		return (UpdaterWrapperDotNet.CWrapper) gch.Target;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe void FreeWrapper(gcroot_CWrapper* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		gch.Free();
		*(long*)p = 0L;
    }

    internal static unsafe void ResetWrapper(msclr.auto_gcroot_CWrapper* p, UpdaterWrapperDotNet.CWrapper _new_ptr)
    {
        if (GetWrapper((gcroot_CWrapper*)p) != _new_ptr)
        {
            if (GetWrapper((gcroot_CWrapper*)p) != null)
            {
                IDisposable obj = GetWrapper((gcroot_CWrapper*)p);
                if (obj != null)
                {
                    obj.Dispose();
                }
            }
            SetWrapper((gcroot_CWrapper*)p, _new_ptr);
        }
    }

    [SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe gcroot_CWrapper* SetWrapper(gcroot_CWrapper* p, UpdaterWrapperDotNet.CWrapper t)
    {
		IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		gch.Target = t;
        return p;
    }

    internal static unsafe void iz(CException* p) { }

    internal static unsafe void jc(CObject* p, CArchive* ar) { }

    internal static unsafe void jd(CObject* p) { }

    internal static unsafe void je(CObject* p, CDumpContext* dc) { }

    internal static unsafe void operator_delete(void* p) { delete(p); }

    internal static unsafe void* operator_new(ulong nSize) { return @new(nSize); }

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CException* my(CException* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* mz(ATL.CStringT* p0);

    [DllImport("UpdaterInteropNative")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

    internal static int _AfxInitManaged() { return 0; }

    internal static unsafe void RegisterPostRawDllMainDestructor() { _atexit_m(&DestructPostRawDllMainAtExit); }

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0,
                                                                      int p1);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int
        __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0,
                                                           void* p1, int p2,
                                                           void* p3);

    internal static unsafe PostRawDllMain* ConstructPostRawDllMain(PostRawDllMain* p)
    {
        RawDllMain(null, 1u, null);
        return p;
    }

    internal static unsafe void DestructPostRawDllMain() { RawDllMain(null, 0u, null); }

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetString(ATL.CSimpleStringT* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void nb(ATL.CStringT* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CSimpleStringT* nc(ATL.CSimpleStringT* p0, ATL.IAtlStringMgr* p1);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void nd(ATL.CSimpleStringT* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowInvalidArgException();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ne(ATL.CStringT* p0, char* p1);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* mz(ATL.CStringT* p0, char* p1);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("UpdaterInteropNative")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0,
                                                          _s__ThrowInfo* p1);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void
        __std_exception_destroy(__std_exception_data* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void
        __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void nf(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ng(_RTL_CRITICAL_SECTION* p0,
                                         uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule* nh(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ni(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void nj(ATL.CAtlComModule* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern int AfxIsModuleDll();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternalDllMain(HINSTANCE__* p0,
                                                      uint p1, void* p2);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    [DllImport("UpdaterInteropNative")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RawDllMain(HINSTANCE__* p0,
                                                 uint p1, void* p2);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int
        __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("UpdaterInteropNative", SetLastError = true,
               CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        switch (__scrt_native_dllmain_reason)
        {
            case 0U:
            case 1U:
                return false;
        }
        return true;
    }

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[SecuritySafeCritical]
	internal static unsafe int DefaultDomainDoNothing(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DefaultDomainNeedsInitialization()
    {
        return (DefaultDomainHasPerProcess() && !DefaultDomainInitializedPerProcess) ||
               ((DefaultDomainHasNative() && !DefaultDomainInitializedNative) && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DefaultDomainNeedsUninitialization() { return DefaultDomainEntered; }

    internal static void ResetInitialized() { Initialized = 0; }

    internal static void ResetUninitialized() { Uninitialized = 0; }

    internal static void ResetIsDefaultDomain() { IsDefaultDomain = false; }

    internal static void ResetInitializedVtables() { InitializedVtables = Progress.NotStarted; }

    internal static void ResetInitializedNative() { InitializedNative = Progress.NotStarted; }

    internal static void ResetInitializedPerProcess() { InitializedPerProcess = Progress.NotStarted; }

    internal static void ResetInitializedPerAppDomain() { InitializedPerAppDomain = Progress.NotStarted; }
    
	[SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* p) { SetErrorMessage((gcroot_String*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n"); DefaultDomainInitialize(); }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(LanguageSupport* p)
    {
        SetErrorMessage((gcroot_String*)p, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

	[SecurityCritical]
    internal static void UninitializeAppDomain() { _app_exit_callback(); }

    [SecurityCritical]
    internal static unsafe int _UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        DefaultDomainInitializedPerProcess = false;
        if (InitializedNativeFromCCTOR)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            InitializedNativeFromCCTOR = false;
        }
        DefaultDomainInitializedNative = false;
        return 0;
    }

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (Initialized != 0)
        {
            if (Interlocked.Exchange(ref Uninitialized, 1) == 0)
            {
                bool lastDomain = Interlocked.Decrement(ref AllDomainsCount) == 0;
                UninitializeAppDomain();
                if (lastDomain)
                {
                    UninitializeDefaultDomain();
                }
            }
        }
    }

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
    internal static unsafe void Cleanup(LanguageSupport* p, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref AllDomainsCount) == 0;
            UninitializeAppDomain();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception value)
        {
            ThrowNestedModuleLoadException(innerException, value);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

	[SecurityCritical]
    internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* p) { AllocErrorMessage((gcroot_String*)p); return p; }

	[SecurityCritical]
    internal static unsafe void DestructLanguageSupport(LanguageSupport* p)
    {
        FreeErrorMessage((gcroot_String*)p);
    }

    [SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
    internal static unsafe void Initialize(LanguageSupport* p)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((gcroot_String*)p, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref AllDomainsCount);
                flag = true;
            }
            _Initialize(p);
        }
        catch (Exception innerException)
        {
            if (flag)
            {
                Cleanup(p, innerException);
            }
            ThrowModuleLoadException(GetErrorMessage((gcroot_String*)p), innerException);
        }
        catch
        {
            if (flag)
            {
                Cleanup(p, null);
            }
            ThrowModuleLoadException(GetErrorMessage((gcroot_String*)p), null);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetErrorMessage(gcroot_String* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		return (string) gch.Target;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe gcroot_String* SetErrorMessage(gcroot_String* p, string t)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		gch.Target = t;
        return p;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe void FreeErrorMessage(gcroot_String* p)
    {
        IntPtr hnd = new IntPtr(*(long*)p);
		GCHandle gch = (GCHandle) hnd;
		gch.Free();
		*(long*)p = 0L;
    }

	[SecuritySafeCritical]
	[DebuggerStepThrough]
    internal static unsafe gcroot_String* AllocErrorMessage(gcroot_String* p)
    {
        IntPtr hnd = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*)p = hnd.ToInt64();
        return p;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe ValueType _lock_handle()
    {
        if (_lock != null)
        {
            IntPtr value = new IntPtr(_lock);
            return GCHandle.FromIntPtr(value);
        }
        return null;
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe void _lock_Construct(object value)
    {
        _lock = null;
        _lock_Set(value);
    }

    [SecurityCritical]
	[DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool _lock_IsInitialized() { return _lock_Get() != null; }

	[SecurityCritical]
    [DebuggerStepThrough]
    internal static void _lock_AddRef()
    {
        if (!_lock_IsInitialized())
        {
            _lock_Construct(new object());
            _lock_ref_count = 0;
        }
        _lock_ref_count++;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void _lock_RemoveRef()
    {
        _lock_ref_count--;
        if (_lock_ref_count == 0)
        {
            _lock_Destruct();
        }
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static void _lock_Enter() { Monitor.Enter(_lock_Get()); }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static void _lock_Exit() { Monitor.Exit(_lock_Get()); }

	[SecurityCritical]
	[DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __global_lock()
    {
        bool flag = false;
        if (_lock_IsInitialized())
        {
            _lock_Enter();
            flag = true;
        }
        return flag;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __global_unlock()
    {
        bool flag = false;
        if (_lock_IsInitialized())
        {
            _lock_Exit();
            flag = true;
        }
        return flag;
    }

    [SecurityCritical]
	[DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __alloc_global_lock()
    {
        _lock_AddRef();
        return _lock_IsInitialized();
    }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static void __dealloc_global_lock() { _lock_RemoveRef(); }

	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (__alloc_global_lock())
        {
            IntPtr hglobal = Marshal.AllocHGlobal(256);
            __onexitbegin_m = (delegate*<void>*)EncodePointer(hglobal.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32uL;
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (__alloc_global_lock())
        {
            IntPtr hglobal = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (void**)EncodePointer(hglobal.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

	[DebuggerStepThrough]
    internal static ModuleHandle ThisModuleHandle() { return typeof(ThisModule).Module.ModuleHandle; }

    [SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = ThisModuleHandle();
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int) (IntPtr) methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>) functionPointer.ToPointer();
    }

    internal static void ThrowNestedModuleLoadException(Exception innerException,
                                 Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException(
            "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",
            innerException,
            nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
}
