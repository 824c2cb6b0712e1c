/*
 * Hands the repository path from the application settings to the shared activation manager before
 * WPF's normal startup runs.
 */
using System.Windows;
using Ixdalin.Licensing.Server;
using Ixdalin.Licensing.LicenseManager.Properties;

namespace Ixdalin.Licensing.LicenseManager
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            ActivationManager.Instance.RepositoryPath = Settings.Default.RepositoryPath;
            base.OnStartup(e);
        }
    }
}
