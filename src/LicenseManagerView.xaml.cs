/*
 * Builds the license manager control from its XAML, then gives it a new view model of its own as
 * its binding source.
 */
using System.Windows.Controls;

namespace Ixdalin.Licensing.LicenseManager
{

    /// <summary>
    /// Interaction logic for LicenseManagerView.xaml
    /// </summary>
    public partial class LicenseManagerView : UserControl
    {
        public LicenseManagerView()
        {
            InitializeComponent();

            DataContext = new LicenseManagerViewModel();
        }

    }
}
