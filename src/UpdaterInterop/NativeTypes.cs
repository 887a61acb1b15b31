// The native types that Module1 and CManagedUpdater use: gcroots (one GC handle each), ATL's CString, opaque structs

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}

// gcroot<UpdaterWrapperDotNet::CWrapper>
internal struct gcroot_CWrapper { internal long _handle; }

// gcroot<CManagedUpdater::delegate_proxy_type>
internal struct gcroot_delegate_proxy_type { internal long _handle; }

// gcroot<System::String>
internal struct gcroot_String { internal long _handle; }

namespace msclr
{
    // auto_gcroot<UpdaterWrapperDotNet::CWrapper>
    internal struct auto_gcroot_CWrapper { internal gcroot_CWrapper m_ptr; }
}

namespace ATL
{
    // CStringT: a CSimpleStringT
    public unsafe struct CStringT { public char* m_pszData; }

    // CSimpleStringT
    public unsafe struct CSimpleStringT { public char* m_pszData; }

    internal struct IAtlStringMgr { }

    internal struct CAtlComModule { }
}

namespace std
{
    internal struct k { }
}

internal struct CException { }

internal struct CObject { }

internal struct CArchive { }

internal struct CDumpContext { }

public struct HWND__ { }

internal struct HINSTANCE__ { }

internal struct PostRawDllMain { }

internal struct _s__ThrowInfo { }

internal struct __std_exception_data { }

internal struct _RTL_CRITICAL_SECTION { }

internal struct _EXCEPTION_POINTERS { }
