/*
 * Main window code-behind: loads the XAML-defined content, then logs a normal-level resource
 * message.
 */
using System.Windows;
using Bis.Core;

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
            // Logging happens only after InitializeComponent has run.
            BisLogger.Instance.WriteNormal(Properties.Resources.LicenseTracingMsg);
        }
    }
}
