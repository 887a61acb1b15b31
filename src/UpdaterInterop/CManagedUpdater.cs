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
        CManagedUpdater* p = (CManagedUpdater*)Module1.operator_new((ulong)sizeof(CManagedUpdater));
        *(long*)&p->m_pWrapper = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        Module1.ResetWrapper(&p->m_pWrapper, new UpdaterWrapperDotNet.CWrapper());
        Module1.AllocDelegateProxy(&p->m_delegateMap);
        Module1.SetDelegateProxy(&p->m_delegateMap, new delegate_proxy_type(p));
        return p;
    }

    public static void Destroy(CManagedUpdater* p)
    {
        Module1.GetDelegateProxy(&p->m_delegateMap).detach();
        Module1.FreeDelegateProxy(&p->m_delegateMap);
        Module1.ResetWrapper(&p->m_pWrapper, null);
        Module1.FreeWrapper((gcroot_CWrapper*)&p->m_pWrapper);
        Module1.operator_delete(p);
    }

    private CManagedUpdater* Self { get { fixed (CManagedUpdater* p = &this) { return p; } } }

    public bool IsUpdaterDLLLoaded() { return Module1.IsUpdaterDLLLoaded(Self); }

    public bool IsInstallingUpdate() { return Module1.IsInstallingUpdate(Self); }

    public bool IsUpdateReadyToInstall() { return Module1.IsUpdateReadyToInstall(Self); }

    public bool IsMarketingMessageReady() { return Module1.IsMarketingMessageReady(Self); }

    public bool IsNewVersionAvailable() { return Module1.IsNewVersionAvailable(Self); }

    public bool IsSameMajorAvailable() { return Module1.IsSameMajorAvailable(Self); }

    public bool IsProductKeySet(ATL.CStringT* strKeyType) { return Module1.IsProductKeySet(Self, strKeyType); }

    public void SetProductActivation(ATL.CStringT* strKey) { Module1.SetProductActivation(Self, strKey); }

    public void SetProductKeyType(ATL.CStringT* strKeyType) { Module1.SetProductKeyType(Self, strKeyType); }

    public void SetDisableAutoUpdate(bool bDisable) { Module1.SetDisableAutoUpdate(Self, bDisable); }

    public bool GetDisableAutoUpdate() { return Module1.GetDisableAutoUpdate(Self); }

    public int GetStatus() { return Module1.GetStatus(Self); }

    public void ShowNotificationWindow() { Module1.ShowNotificationWindow(Self); }

    public void CloseNotificationWindow(bool bOnUIThreadAlready, bool bDisableDWMTransitions) { Module1.CloseNotificationWindow(Self, bOnUIThreadAlready, bDisableDWMTransitions); }

    public void ShowStatusErrorWindow() { Module1.ShowStatusErrorWindow(Self); }

    public void ShowStatusPopupWindow(bool bShowSpinner) { Module1.ShowStatusPopupWindow(Self, bShowSpinner); }

    public void HideStatusPopupWindow(bool bDisableDWMTransitions) { Module1.HideStatusPopupWindow(Self, bDisableDWMTransitions); }

    public void DisableProductUpdating() { Module1.DisableProductUpdating(Self); }

    public void CheckServerForUpdateNow() { Module1.CheckServerForUpdateNow(Self); }

    public void InstallUpdateNow() { Module1.InstallUpdateNow(Self); }

    public bool IsPopupVisible() { return Module1.IsPopupVisible(Self); }

    public void SetHWndOwner(HWND__* hOwner) { Module1.SetHWndOwner(Self, hOwner); }
}
