// The native types that Module1 and CManagedUpdater use: gcroots (one GC handle each), ATL's CString, opaque structs

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}

// gcroot<UpdaterWrapperDotNet::CWrapper>
internal struct m { internal long _handle; }

// gcroot<CManagedUpdater::delegate_proxy_type>
internal struct l { internal long _handle; }

// gcroot<System::String>
internal struct al { internal long _handle; }

namespace msclr
{
    // auto_gcroot<UpdaterWrapperDotNet::CWrapper>
    internal struct j { internal m m_ptr; }
}

namespace ATL
{
    // CStringT: a CSimpleStringT
    public unsafe struct h { public char* m_pszData; }

    // CSimpleStringT
    public unsafe struct ae { public char* m_pszData; }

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
