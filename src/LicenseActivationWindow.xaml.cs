using System.Windows;
using Properties = Ixdalin.Licensing.LicenseManager.Properties;

namespace LicenseManager
{
    /// <summary>
    /// Interaction logic for LicenseActivationWindow.xaml
    /// Shows the computer signature and takes the activation key.
    /// </summary>
    public partial class LicenseActivationWindow : Window
    {
        public LicenseActivationWindow(string computerSignature)
        {
            InitializeComponent();
            ComputerSignatureBox.Text = computerSignature;
        }

        /// <summary>
        /// Gets the activation key that the user entered.
        /// </summary>
        public string ActivationKey { get; private set; }

        /// <summary>
        /// Accepts only a non-blank key. A blank key shows a message and keeps the window open.
        /// </summary>
        private void OnActivate(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset here, so the caller gets no key from this attempt.
            if (string.IsNullOrWhiteSpace(ActivationKeyBox.Text))
            {
                MessageBox.Show(Properties.Resources.MsgBoxBlankActivationKey, Properties.Resources.WindowActivation);
                return;
            }

            // Trimmed, so spaces around the key never reach the hex conversion in the view model.
            ActivationKey = ActivationKeyBox.Text.Trim();
            // Setting DialogResult closes the window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
