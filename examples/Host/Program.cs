// The example host: does the native application's part, holding a CManagedUpdater for its main window.

using System;
using System.Drawing;
using System.Windows.Forms;
using UpdaterWrapperDotNet;

static unsafe class Program
{
    static CManagedUpdater* updater;

    [STAThread]
    static void Main()
    {
        Form main = new Form { Text = "Host", ClientSize = new Size(640, 400) };
        main.Shown += (sender, e) =>
        {
            updater = CManagedUpdater.Create();
            updater->SetHWndOwner((HWND__*)main.Handle);
            fixed (char* type = "Professional", key = "PRO-1234-5678")
            {
                ATL.CStringT keyType = new ATL.CStringT { m_pszData = type };
                ATL.CStringT activation = new ATL.CStringT { m_pszData = key };
                updater->SetProductKeyType(&keyType);
                updater->SetProductActivation(&activation);
                updater->CheckServerForUpdateNow();
                Console.WriteLine("IsUpdaterDLLLoaded: " + updater->IsUpdaterDLLLoaded());
                Console.WriteLine("IsProductKeySet: " + updater->IsProductKeySet(&keyType));
            }
            Console.WriteLine("IsNewVersionAvailable: " + updater->IsNewVersionAvailable());
            Console.WriteLine("IsSameMajorAvailable: " + updater->IsSameMajorAvailable());
            Console.WriteLine("IsMarketingMessageReady: " + updater->IsMarketingMessageReady());
            Console.WriteLine("IsUpdateReadyToInstall: " + updater->IsUpdateReadyToInstall());
            Console.WriteLine("GetStatus: " + updater->GetStatus());
            updater->ShowStatusPopupWindow(true);
            if (updater->IsNewVersionAvailable())
            {
                updater->ShowNotificationWindow();
            }
            else if (updater->GetStatus() == CWrapper.Error)
            {
                updater->ShowStatusErrorWindow();
            }
        };
        main.FormClosed += (sender, e) => CManagedUpdater.Destroy(updater);
        Application.Run(main);
    }
}
