using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using UpdaterWrapperDotNet;
using Xunit;

// The stand-in update server on the port that UpdaterWrapperDotNet.dll.config names, serving update.txt and Setup.exe.
sealed class UpdateServer : IDisposable
{
    static readonly string output = AppDomain.CurrentDomain.BaseDirectory;
    readonly Process process;

    public UpdateServer(string manifest)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "update.txt"), manifest);
        File.Copy(Path.Combine(output, "Setup.exe"), Path.Combine(folder, "Setup.exe"));
        ProcessStartInfo start = new ProcessStartInfo(Path.Combine(output, "UpdateServer.exe"), "8765 \"" + folder + "\"");
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        process = Process.Start(start);
        process.StandardOutput.ReadLine();
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}

[Collection("update server")]
public unsafe class UpdaterTests
{
    internal const string sameMajor = "version=1.2.0\npackage=Setup.exe\nmessage=Version 1.2 reads faster.\n";

    static readonly string downloads = Path.Combine(Path.GetTempPath(), "UpdaterWrapperDotNet");

    static string Sha256(string file)
    {
        using (SHA256 sha256 = SHA256.Create())
        {
            return BitConverter.ToString(sha256.ComputeHash(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)))).Replace("-", "");
        }
    }

    [Fact]
    public void HostSettingsReachTheWrapper()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        fixed (char* type = "Professional", other = "Home", key = "PRO-1234")
        {
            ATL.CStringT keyType = new ATL.CStringT { m_pszData = type };
            ATL.CStringT otherType = new ATL.CStringT { m_pszData = other };
            ATL.CStringT activation = new ATL.CStringT { m_pszData = key };
            p->SetProductKeyType(&keyType);
            Assert.False(p->IsProductKeySet(&keyType));
            p->SetProductActivation(&activation);
            Assert.True(p->IsProductKeySet(&keyType));
            Assert.False(p->IsProductKeySet(&otherType));
        }
        Assert.False(p->GetDisableAutoUpdate());
        p->SetDisableAutoUpdate(true);
        Assert.True(p->GetDisableAutoUpdate());
        CManagedUpdater.Destroy(p);
    }

    [Fact]
    public void SameMajorUpdateIsDownloadedUnlessAutoUpdateIsDisabled()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        CManagedUpdater* manual = CManagedUpdater.Create();
        manual->SetDisableAutoUpdate(true);
        File.Delete(Path.Combine(downloads, "Setup.exe"));
        using (new UpdateServer(sameMajor))
        {
            manual->CheckServerForUpdateNow();
            Assert.True(manual->IsSameMajorAvailable());
            Assert.False(manual->IsUpdateReadyToInstall());
            Assert.Equal(CWrapper.UpdateAvailable, manual->GetStatus());
            Assert.False(File.Exists(Path.Combine(downloads, "Setup.exe")));

            Assert.True(p->IsUpdaterDLLLoaded());
            p->CheckServerForUpdateNow();
        }
        Assert.True(p->IsNewVersionAvailable());
        Assert.True(p->IsSameMajorAvailable());
        Assert.True(p->IsMarketingMessageReady());
        Assert.True(p->IsUpdateReadyToInstall());
        Assert.Equal(CWrapper.ReadyToInstall, p->GetStatus());
        Assert.True(File.Exists(Path.Combine(downloads, "Setup.exe")));
        CManagedUpdater.Destroy(p);
        CManagedUpdater.Destroy(manual);
    }

    [Fact]
    public void NewMajorIsReportedButNotDownloaded()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        using (new UpdateServer("version=2.0.0\npackage=Setup.exe\n"))
        {
            p->CheckServerForUpdateNow();
        }
        Assert.True(p->IsNewVersionAvailable());
        Assert.False(p->IsSameMajorAvailable());
        Assert.False(p->IsMarketingMessageReady());
        Assert.False(p->IsUpdateReadyToInstall());
        Assert.Equal(CWrapper.UpdateAvailable, p->GetStatus());
        CManagedUpdater.Destroy(p);
    }

    [Fact]
    public void FailedCheckGivesStatusError()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        p->CheckServerForUpdateNow();
        Assert.Equal(CWrapper.Error, p->GetStatus());
        using (new UpdateServer("version=1.0.0\n"))
        {
            p->CheckServerForUpdateNow();
            Assert.Equal(CWrapper.UpToDate, p->GetStatus());
        }
        using (new UpdateServer("version=soon\npackage=Setup.exe\n"))
        {
            p->CheckServerForUpdateNow();
        }
        Assert.Equal(CWrapper.Error, p->GetStatus());
        Assert.False(p->IsNewVersionAvailable());
        CManagedUpdater.Destroy(p);
    }

    [Fact]
    public void InstallUpdateNowRunsTheInstallerOnlyWithItsHash()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        string args = Path.Combine(downloads, "Setup.args");
        File.Delete(args);
        using (new UpdateServer("version=1.2.0\npackage=Setup.exe\nsha256=" + Sha256("UpdateServer.exe") + "\n"))
        {
            p->CheckServerForUpdateNow();
        }
        p->InstallUpdateNow();
        Assert.False(p->IsInstallingUpdate());
        Assert.Equal(CWrapper.Error, p->GetStatus());
        using (new UpdateServer("version=1.2.0\npackage=releases/Setup.exe\nsha256=" + Sha256("Setup.exe") + "\n"))
        {
            p->CheckServerForUpdateNow();
        }
        p->InstallUpdateNow();
        Assert.True(p->IsInstallingUpdate());
        Assert.Equal(CWrapper.Installing, p->GetStatus());
        for (int i = 0; i < 100 && p->IsInstallingUpdate(); i++)
        {
            Thread.Sleep(100);
        }
        Assert.False(p->IsInstallingUpdate());
        Assert.True(File.Exists(args));
        CManagedUpdater.Destroy(p);
    }

    [Fact]
    public void DisableProductUpdatingStopsLaterChecks()
    {
        CManagedUpdater* p = CManagedUpdater.Create();
        using (new UpdateServer(sameMajor))
        {
            p->DisableProductUpdating();
            p->CheckServerForUpdateNow();
        }
        Assert.False(p->IsNewVersionAvailable());
        Assert.Equal(CWrapper.Disabled, p->GetStatus());
        CManagedUpdater.Destroy(p);
    }
}
