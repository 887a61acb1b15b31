using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UpdaterWrapperDotNet;
using Xunit;

[Collection("update server")]
public unsafe class WindowTests
{
    static Form OpenWindow(string title) { return Application.OpenForms.Cast<Form>().Last(window => window.Text == title); }

    static string TextOf(Form window) { return window.Controls.OfType<Label>().Single().Text; }

    [Fact]
    public void PopupShowsAndHidesAndDestroyClosesIt()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        CWrapper wrapper = Module1.GetWrapper((gcroot_CWrapper*)p);
        p->ShowStatusPopupWindow(true);
        Assert.True(p->IsPopupVisible());
        Form popup = OpenWindow("Update status");
        Assert.Equal("Idle", TextOf(popup));
        Assert.Equal(ProgressBarStyle.Marquee, popup.Controls.OfType<ProgressBar>().Single().Style);
        p->HideStatusPopupWindow(false);
        Assert.False(p->IsPopupVisible());
        p->ShowStatusPopupWindow(false);
        Assert.True(p->IsPopupVisible());
        CManagedUpdater.Destroy(p);
        Assert.False(wrapper.IsPopupVisible());
    }

    [Fact]
    public void NotificationShowsTheUpdateAndClosesFromAnotherThread()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        using (new UpdateServer(UpdaterTests.sameMajor))
        {
            p->CheckServerForUpdateNow();
        }
        Form window = null;
        ManualResetEvent shown = new ManualResetEvent(false);
        Thread ui = new Thread(() =>
        {
            p->ShowNotificationWindow();
            window = OpenWindow("Update");
            shown.Set();
            Application.Run(window);
        });
        ui.IsBackground = true;
        ui.Start();
        shown.WaitOne();
        Assert.Contains("Version 1.2.0 is available.", TextOf(window));
        Assert.Contains("Version 1.2 reads faster.", TextOf(window));
        p->CloseNotificationWindow(false, false);
        Assert.True(ui.Join(10000));
        Assert.True(window.IsDisposed);
        CManagedUpdater.Destroy(p);
    }

    [Fact]
    public void ErrorWindowShowsTheFailedCheck()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        p->CheckServerForUpdateNow();
        p->ShowStatusErrorWindow();
        string error = Module1.GetWrapper((gcroot_CWrapper*)p).LastError;
        Assert.False(string.IsNullOrEmpty(error));
        Assert.Equal(error, TextOf(OpenWindow("Update error")));
        CManagedUpdater.Destroy(p);
    }
}
