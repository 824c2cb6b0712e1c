using System.ComponentModel;
using System.Windows;
using Bis.Core;
using Ixdalin.Licensing.Server;
using Ixdalin.Licensing.LicenseManager.Properties;
using System.Runtime.CompilerServices;
using System.Security.RightsManagement;

namespace Ixdalin.Licensing.LicenseManager
{
    /// <summary>
    /// Interaction logic for LicenseManagerWindow.xaml
    /// </summary>
    public partial class LicenseManagerWindow : Window
    {
        public LicenseManagerWindow()
        {
            InitializeComponent();
            BisLogger.Instance.WriteNormal(Properties.Resources.LicenseTracingMsg);
        }
    }
}
