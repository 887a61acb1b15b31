// UpdaterWrapperDotNet.CWrapper: the .NET updater that the native application reaches through CManagedUpdater

using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace UpdaterWrapperDotNet
{
    public class CWrapper : IDisposable
    {
        public const int Idle = 0;
        public const int UpToDate = 1;
        public const int UpdateAvailable = 2;
        public const int ReadyToInstall = 3;
        public const int Installing = 4;
        public const int Disabled = 5;
        public const int Error = 6;

        private static readonly string[] statusText =
        {
            "Idle", "Up to date", "An update is available", "The update is ready to install",
            "Installing the update", "Updating is disabled", "The update check failed"
        };

        private readonly Uri updateUrl;
        private readonly Version productVersion;
        private bool updatingDisabled;
        private Version newVersion;
        private string package;
        private string packageHash;
        private string message;
        private string downloadedPackage;
        private Process installer;
        private Form notificationWindow;
        private Form errorWindow;
        private Form popupWindow;

        public CWrapper()
        {
            // UpdaterWrapperDotNet.dll.config, beside this DLL
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(typeof(CWrapper).Assembly.Location).AppSettings.Settings;
            if (settings["UpdateUrl"] != null && settings["ProductVersion"] != null)
            {
                updateUrl = new Uri(settings["UpdateUrl"].Value);
                productVersion = new Version(settings["ProductVersion"].Value);
            }
        }

        public bool IsUpdaterDLLLoaded => updateUrl != null;

        public bool IsInstallingUpdate => installer != null && !installer.HasExited;

        public int Status { get; private set; }

        public string LastError { get; private set; }

        public string ProductKeyType { get; set; }

        public string ProductActivation { get; set; }

        public bool DisableAutoUpdate { get; set; }

        public IntPtr HWndOwner { get; set; }

        public bool IsProductKeySet(string keyType) => keyType == ProductKeyType && !string.IsNullOrEmpty(ProductActivation);

        public bool IsNewVersionAvailable() => newVersion != null && newVersion > productVersion;

        public bool IsSameMajorAvailable() => IsNewVersionAvailable() && newVersion.Major == productVersion.Major;

        public bool IsMarketingMessageReady() => !string.IsNullOrEmpty(message);

        public bool IsUpdateReadyToInstall() => downloadedPackage != null;

        // Reads update.txt at UpdateUrl: key=value lines, version, package, sha256 (the package's SHA-256 in hex) and, optionally, message.
        public void CheckServerForUpdateNow()
        {
            if (!IsUpdaterDLLLoaded || updatingDisabled)
            {
                return;
            }
            newVersion = null;
            package = null;
            packageHash = null;
            message = null;
            downloadedPackage = null;
            try
            {
                string manifest;
                using (WebClient client = new WebClient())
                {
                    manifest = client.DownloadString(new Uri(updateUrl, "update.txt"));
                }
                string version = null;
                foreach (string line in manifest.Split('\n'))
                {
                    string[] pair = line.Split(new[] { '=' }, 2);
                    string value = pair.Length == 2 ? pair[1].Trim() : null;
                    switch (pair[0].Trim())
                    {
                        case "version": version = value; break;
                        case "package": package = value; break;
                        case "sha256": packageHash = value; break;
                        case "message": message = value; break;
                    }
                }
                if (!Version.TryParse(version, out newVersion))
                {
                    throw new InvalidDataException("The update server's update.txt holds no valid version.");
                }
                Status = IsNewVersionAvailable() ? UpdateAvailable : UpToDate;
                if (IsSameMajorAvailable() && !DisableAutoUpdate)
                {
                    Download();
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
                Status = Error;
            }
        }

        private void Download()
        {
            string folder = Path.Combine(Path.GetTempPath(), "UpdaterWrapperDotNet");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(package));
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(new Uri(updateUrl, package), path);
            }
            downloadedPackage = path;
            Status = ReadyToInstall;
        }

        public void InstallUpdateNow()
        {
            if (!IsNewVersionAvailable())
            {
                return;
            }
            try
            {
                if (downloadedPackage == null)
                {
                    Download();
                }
                // Runs the package only when it has the SHA-256 that update.txt gives, held open so that it is not replaced before it starts.
                using (FileStream file = new FileStream(downloadedPackage, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (SHA256 sha256 = SHA256.Create())
                {
                    if (!string.Equals(BitConverter.ToString(sha256.ComputeHash(file)).Replace("-", ""), packageHash, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException("The downloaded package does not match the sha256 in the update server's update.txt.");
                    }
                    installer = Process.Start(new ProcessStartInfo(downloadedPackage) { UseShellExecute = false });
                }
                Status = Installing;
            }
            catch (Exception e)
            {
                LastError = e.Message;
                Status = Error;
            }
        }

        public void DisableProductUpdating()
        {
            updatingDisabled = true;
            newVersion = null;
            downloadedPackage = null;
            Status = Disabled;
        }

        public void ShowNotificationWindow()
        {
            string text = IsNewVersionAvailable() ? "Version " + newVersion + " is available." : "No new version is available.";
            if (IsMarketingMessageReady())
            {
                text += Environment.NewLine + Environment.NewLine + message;
            }
            notificationWindow = ShowWindow(notificationWindow, "Update", text, CloseButton());
        }

        // There is no DWM here: the window closes without a transition.
        public void CloseNotificationWindow(bool onUIThreadAlready, bool disableDWMTransitions)
        {
            Form window = notificationWindow;
            if (window == null || window.IsDisposed)
            {
                return;
            }
            if (onUIThreadAlready)
            {
                window.Close();
            }
            else
            {
                window.Invoke(new MethodInvoker(window.Close));
            }
        }

        public void ShowStatusErrorWindow()
        {
            errorWindow = ShowWindow(errorWindow, "Update error", LastError, CloseButton());
        }

        public void ShowStatusPopupWindow(bool showSpinner)
        {
            ProgressBar spinner = showSpinner ? new ProgressBar { Style = ProgressBarStyle.Marquee } : null;
            popupWindow = ShowWindow(popupWindow, "Update status", statusText[Status], spinner);
        }

        public void HideStatusPopupWindow(bool disableDWMTransitions)
        {
            popupWindow?.Hide();
        }

        public bool IsPopupVisible() => popupWindow != null && popupWindow.Visible;

        public void Dispose()
        {
            foreach (Form window in new[] { notificationWindow, errorWindow, popupWindow })
            {
                window?.Close();
            }
        }

        // A window owned by the host's window, when HWndOwner is one: its text, and a control at the bottom.
        private Form ShowWindow(Form old, string title, string text, Control bottom)
        {
            old?.Dispose();
            Form window = new Form
            {
                Text = title,
                ClientSize = new Size(360, 140),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                Owner = Control.FromHandle(HWndOwner) as Form
            };
            window.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) });
            if (bottom != null)
            {
                bottom.Dock = DockStyle.Bottom;
                window.Controls.Add(bottom);
            }
            window.Show();
            return window;
        }

        private static Button CloseButton()
        {
            Button button = new Button { Text = "Close" };
            button.Click += (sender, e) => button.FindForm().Close();
            return button;
        }
    }
}
