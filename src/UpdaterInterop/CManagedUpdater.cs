// CManagedUpdater: the native class that the host application holds; each member's body is a Module1 thunk

using System;
using System.Runtime.InteropServices;

public unsafe struct CManagedUpdater
{
    internal msclr.auto_gcroot_CWrapper m_pWrapper;
    internal gcroot_delegate_proxy_type m_delegateMap;

    // Forwards to the CManagedUpdater that holds it, until detached.
    internal sealed class delegate_proxy_type
    {
        internal CManagedUpdater* m_p_native_target;

        internal delegate_proxy_type(CManagedUpdater* pNativeTarget) { m_p_native_target = pNativeTarget; }

        internal void detach() { m_p_native_target = null; }
    }

    public static CManagedUpdater* Create()
    {
        CManagedUpdater* p = (CManagedUpdater*)Module1.jh((ulong)sizeof(CManagedUpdater));
        *(long*)&p->m_pWrapper = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        Module1.iw(&p->m_pWrapper, new UpdaterWrapperDotNet.CWrapper());
        Module1.it(&p->m_delegateMap);
        Module1.iq(&p->m_delegateMap, new delegate_proxy_type(p));
        return p;
    }

    public static void Destroy(CManagedUpdater* p)
    {
        Module1.ip(&p->m_delegateMap).detach();
        Module1.ir(&p->m_delegateMap);
        Module1.iw(&p->m_pWrapper, null);
        Module1.iv((gcroot_CWrapper*)&p->m_pWrapper);
        Module1.jg(p);
    }

    private CManagedUpdater* Self { get { fixed (CManagedUpdater* p = &this) { return p; } } }

    public bool IsUpdaterDLLLoaded() { return Module1.he(Self); }

    public bool IsInstallingUpdate() { return Module1.hf(Self); }

    public bool IsUpdateReadyToInstall() { return Module1.hg(Self); }

    public bool IsMarketingMessageReady() { return Module1.hh(Self); }

    public bool IsNewVersionAvailable() { return Module1.hi(Self); }

    public bool IsSameMajorAvailable() { return Module1.hj(Self); }

    public bool IsProductKeySet(ATL.CStringT* strKeyType) { return Module1.hk(Self, strKeyType); }

    public void SetProductActivation(ATL.CStringT* strKey) { Module1.hl(Self, strKey); }

    public void SetProductKeyType(ATL.CStringT* strKeyType) { Module1.hm(Self, strKeyType); }

    public void SetDisableAutoUpdate(bool bDisable) { Module1.hr(Self, bDisable); }

    public bool GetDisableAutoUpdate() { return Module1.hs(Self); }

    public int GetStatus() { return Module1.ht(Self); }

    public void ShowNotificationWindow() { Module1.hu(Self); }

    public void CloseNotificationWindow(bool bOnUIThreadAlready, bool bDisableDWMTransitions) { Module1.hv(Self, bOnUIThreadAlready, bDisableDWMTransitions); }

    public void ShowStatusErrorWindow() { Module1.hw(Self); }

    public void ShowStatusPopupWindow(bool bShowSpinner) { Module1.hx(Self, bShowSpinner); }

    public void HideStatusPopupWindow(bool bDisableDWMTransitions) { Module1.hy(Self, bDisableDWMTransitions); }

    public void DisableProductUpdating() { Module1.hz(Self); }

    public void CheckServerForUpdateNow() { Module1.ia(Self); }

    public void InstallUpdateNow() { Module1.ib(Self); }

    public bool IsPopupVisible() { return Module1.ic(Self); }

    public void SetHWndOwner(HWND__* hOwner) { Module1.ie(Self, hOwner); }
}
