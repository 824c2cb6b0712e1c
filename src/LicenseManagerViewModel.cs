/*
 * Loads the licenses through LicenseReader when the view model is built and splits them by type
 * into three bound lists, which raise change notifications when replaced. Commands let the user
 * mark licenses from a bundle-info file, import a license file into the repository, and activate
 * the marked licenses with a key entered against the computer signature. Bundle import and
 * activation share state: AssignBundleInfoToLicenseList sets LicenseActivated and the upgrade
 * multiplicity on the list items, and OnActivate later builds activation entries only from items
 * flagged that way. After an import or a confirmed activation the lists are reloaded from the
 * reader, replacing the in-memory items. Each command logs its failures and shows them in a
 * message box instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Bis.Core;
using Ixdalin.Licensing.LicenseBundleInfo;
using Ixdalin.Licensing.Server;
using Ixdalin.Licensing.Utility;
using Ixdalin.Licensing.LicenseManager.Properties;

namespace Ixdalin.Licensing.LicenseManager
{
    /// <summary>
    /// ViewModel class of the LicenseManager.
    /// </summary>
    public class LicenseManagerViewModel : NotificationObject
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManagerViewModel"/> class with the application settings and loads the licenses.
        /// </summary>
        public LicenseManagerViewModel()
        {
            // The settings are copied once, before LoadLicenses runs; RepositoryPath later serves
            // as the base for activation file paths and for the import target folder.
            RepositoryPath = Settings.Default.RepositoryPath;
            ApplicationTag = Settings.Default.ApplicationTag;
            LicenseSourceSubDir = Settings.Default.LicenseSourceSubDir;
            LoadLicenses();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the licenses.
        /// </summary>
        private void LoadLicenses()
        {
            // Reads every license once and distributes the items by Type; if reading fails, the
            // three lists keep their previous values, which on the first load means they stay
            // null.
            List<LicenseItemModel> licenses = null;

            try
            {
                var licenseReader = new LicenseReader();

                licenses = licenseReader.Read();
                // Each item goes into at most one list, chosen by its Type; items of any other
                // type appear in none of the three. Each assignment goes through a setter and so
                // notifies the view.
                BaseLicenseList = licenses.Where(x => x.Type == LicenseType.BaseLicense).ToList();
                OptionalLicenseList = licenses.Where(x => x.Type == LicenseType.OptionalLicense).ToList();
                UpgradeLicenseList = licenses.Where(x => x.Type == LicenseType.UpgradeLicense).ToList();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception is not rethrown, so the
                // constructor still completes.
                BisLogger.Instance.WriteError("LicenseManagerViewModel::LoadLicenses throw exception with message: {0}", ex.Message);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Container of base licenses.
        /// </summary>
        public List<LicenseItemModel> BaseLicenseList
        {
            get
            {
                return baseLicenseList;
            }

            set
            {
                baseLicenseList = value;
                // Notification is raised only when the whole list is replaced; changing an item's
                // properties or the list contents raises nothing from here.
                RaisePropertyChange(() => BaseLicenseList);
            }
        }

        private List<LicenseItemModel> baseLicenseList;

        /// <summary>
        /// Container of optional licenses.
        /// </summary>
        public List<LicenseItemModel> OptionalLicenseList
        {
            get
            {
                return optionalLicenseList;
            }

            set
            {
                optionalLicenseList = value;
                RaisePropertyChange(() => OptionalLicenseList);
            }
        }

        private List<LicenseItemModel> optionalLicenseList;

        /// <summary>
        /// Container of upgrade licenses.
        /// </summary>
        public List<LicenseItemModel> UpgradeLicenseList
        {
            get
            {
                return upgradeLicenseList;
            }

            set
            {
                upgradeLicenseList = value;
                RaisePropertyChange(() => UpgradeLicenseList);
            }
        }

        private List<LicenseItemModel> upgradeLicenseList;

        /// <summary>
        /// Gets or sets the application tag.
        /// </summary>
        public string ApplicationTag
        {
            // Unlike the license lists, these three properties raise no change notification.
            get { return applicationTag; }
            set { applicationTag = value; }
        }

        private string applicationTag;

        /// <summary>
        /// Gets or sets the repository path.
        /// </summary>
        public string RepositoryPath
        {
            get { return repositoryPath; }
            set { repositoryPath = value; }
        }

        private string repositoryPath;

        /// <summary>
        /// Gets or sets the license source subdirectory.
        /// </summary>
        public string LicenseSourceSubDir
        {
            get { return licenseSourceSubDir; }
            set { licenseSourceSubDir = value; }
        }

        private string licenseSourceSubDir;

        #endregion

        #region Command: CloseCommand

        /// <summary>
        /// Gets the close command.
        /// Delegate command to close the Licence Manager dialog.
        /// </summary>
        public ICommand CloseCommand
        {
            // The command is created on first access and cached, so every binding receives the
            // same instance.
            get { return closeCommand ?? (closeCommand = new DelegateCommand(OnClose)); }
        }

        /// <summary>
        /// Called when [close].
        /// Handles the close command.
        /// </summary>
        private void OnClose()
        {
            // The logger's debugger is closed before the application shuts down.
            BisLogger.Instance.CloseDebugger();
            Application.Current.Shutdown();
        }

        private DelegateCommand closeCommand;

        #endregion

        #region Command: ActivateCommand

        /// <summary>
        /// Gets the activate command.
        /// Delegate command to trigger the activation process.
        /// </summary>
        public ICommand ActivateCommand
        {
            get { return activateCommand ?? (activateCommand = new DelegateCommand(OnActivate)); }
        }

        /// <summary>
        /// Called when [activate].
        /// Handles the activate command.
        /// </summary>
        private void OnActivate()
        {
            try
            {
                // Activation is refused while any base or optional license is both activated and
                // expiring strictly after today; for example, an activated base license expiring
                // tomorrow blocks it, while one expiring today does not. Upgrade licenses are not
                // part of this check.
                if (BaseLicenseList.Union(OptionalLicenseList).Any(x => x.LicenseActivated && x.ExpiryDate > DateTime.Today))
                {
                    MessageBox.Show(Resources.MsgBoxMultipleActivationWarning, Resources.WindowTitle);
                }
                else
                {
                    // The dialog is given the computer signature; ShowDialog returns a nullable
                    // bool, and only true continues, so a cancelled dialog changes nothing and
                    // triggers no reload.
                    var wnd = new global::LicenseManager.LicenseActivationWindow(activationManager.ComputerSignature);
                    if (wnd.ShowDialog() == true)
                    {
                        var activationKey = wnd.ActivationKey;
                        var licenseFilePath = Path.Combine(RepositoryPath);
                        // The list starts with capacity zero and grows as entries are added.
                        var activationInfoList = new List<ActivationInfos>(0);

                        ActivationInfos activationInfos;

                        // Read base licenses.
                        foreach (var baseLicenseItemModel in this.BaseLicenseList.Where(x => x.LicenseActivated))
                        {
                            // Base entries use factor 1 and type code 1, with a path built from
                            // the license file path and the LicenseId.
                            activationInfos = new ActivationInfos(baseLicenseItemModel.LicenseId, 1, Path.Combine(licenseFilePath, baseLicenseItemModel.LicenseId), 1);
                            activationInfoList.Add(activationInfos);
                        }

                        // Read optional licenses.
                        foreach (var optionalLicenseItemModel in this.OptionalLicenseList.Where(x => x.LicenseActivated))
                        {
                            // Optional entries also use factor 1 but carry type code 2.
                            activationInfos = new ActivationInfos(optionalLicenseItemModel.LicenseId, 1, Path.Combine(licenseFilePath, optionalLicenseItemModel.LicenseId), 2);
                            activationInfoList.Add(activationInfos);
                        }

                        // Read upgrade licenses.
                        int factor = 0;
                        ActivationInfos activationInfosOfBaseLicense;
                        foreach (var upgradeLicenseItemModel in this.UpgradeLicenseList.Where(x => x.LicenseActivated))
                        {
                            // Base license factor for every upgrade license entry
                            factor = (int)upgradeLicenseItemModel.LicenseMultiplicity;

                            // For upgrades, the factor is the multiplicity, which is typically set
                            // by the bundle import; a multiplicity of 3 yields factor 3, with type
                            // code 3.
                            activationInfosOfBaseLicense = new ActivationInfos(upgradeLicenseItemModel.LicenseId, factor, Path.Combine(licenseFilePath, upgradeLicenseItemModel.LicenseId), 3);

                            activationInfoList.Add(activationInfosOfBaseLicense);
                        }

                        BisLogger.Instance.WriteNormal("LicenseManagerViewModel::OnActivate() log data:");
                        BisLogger.Instance.WriteNormal("Performing licence activation with computer signature: {0}", activationManager.ComputerSignature);
                        // Only the key's length is logged, with 0 for a null key, so the key
                        // itself never reaches the log.
                        BisLogger.Instance.WriteNormal("ActivationKey length: {0}", activationKey == null ? 0 : activationKey.Length);

                        foreach (ActivationInfos activationInfoEntry in activationInfoList)
                        {
                            string licenseType = string.Empty;
                            // Maps the numeric type code to a readable name for the log only; code
                            // 4 is never produced in this method, and any unknown code logs an
                            // empty name.
                            switch (activationInfoEntry.Type)
                            {
                                case 1: licenseType = "BaseLicense"; break;
                                case 2: licenseType = "OptionalLicense"; break;
                                case 3: licenseType = "UpgradeLicense"; break;
                                case 4: licenseType = "BackwardCompatLicense"; break;
                                default: licenseType = string.Empty; break;
                            }

                            BisLogger.Instance.WriteNormal("Activation info with data - LicenseId: {0},  Factor: {1} ,  LicenseType: {2}", activationInfoEntry.ID, activationInfoEntry.Factor, licenseType);
                        }


                        // Activation process
                        if (activationManager.Activate(FeaturesStrings.HexStringToByteArray(activationKey), activationInfoList))
                        {
                            // Reached when Activate, given the hex key converted to bytes and the
                            // collected entries, returns true; an exception thrown during
                            // conversion or activation jumps to the catch block and skips the
                            // reload.
                            MessageBox.Show(Resources.ActivationMsgSuccessful, Resources.ActivationMsgBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            BisLogger.Instance.WriteNormal("Licences were activated successfuly");
                        }
                        else
                        {
                            // A false result is reported to the user but still leads to the reload
                            // below, so the grids show the state Activate left behind.
                            MessageBox.Show(Resources.ActivationMsgNotSuccessful, Resources.ActivationMsgBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            BisLogger.Instance.WriteNormal("Licences initialization failed!");
                        }

                        // Reloading replaces the list items, so the LicenseActivated flags set by
                        // a bundle import are replaced by whatever the reader returns.
                        BisLogger.Instance.WriteNormal("LicenseManagerViewModel::OnActivate() ended and reloading licenses.");

                        // Once activation process was done    reset data grids with new licence infos.
                        LoadLicenses();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in this method lands here, including a null list left by a failed
                // load; only the exception message is shown, and the licenses are not reloaded.
                BisLogger.Instance.WriteError("LicenseManagerViewModel::OnActivate() error while activating licences:{0}", ex.Message);
                var ShowMessage = string.Format(Resources.ActivationMsgError, ex.Message);
                MessageBox.Show(ShowMessage, Resources.ActivationMsgBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The shared ActivationManager instance supplies both the computer signature and the
        /// activation call.
        /// </summary>
        private IActivationManager activationManager = ActivationManager.Instance;
        private DelegateCommand activateCommand;

        #endregion

        #region Command: ImportBundleInfoCommand

        /// <summary>
        /// Gets the ImportBundleInfoCommand.
        /// </summary>
        public ICommand ImportBundleInfoCommand
        {
            // Created lazily and cached, like the other commands.
            get { return importBundleInfoCommand ?? (importBundleInfoCommand = new DelegateCommand(OnImportBundleInfo)); }
        }

        /// <summary>
        /// Called when [ImportBundleInfo].
        /// </summary>
        private void OnImportBundleInfo()
        {
            try
            {
                var dlg = new Microsoft.Win32.OpenFileDialog()
                {
                    Filter = Resources.BundleInfoFilter
                };

                if (dlg.ShowDialog() == true)
                {
                    // The bundle file is read together with the ApplicationTag; an exception from
                    // parsing goes to the catch block below, and no license is marked.
                    var bundleInfo = new BundleInfo(dlg.FileName, this.ApplicationTag);
                    this.AssignBundleInfoToLicenseList(bundleInfo);
                }
            }
            catch (Exception ex)
            {
                BisLogger.Instance.WriteError("LicenseManagerViewModel::OnImportBundleInfo() get error on ImportBundleInfo:{0}", ex.Message);
                var ShowMessage = string.Format(Resources.ImportBundleInfoMsgError, ex.Message);
                MessageBox.Show(ShowMessage, Resources.ImportBundleInfoMsgBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Assigns the bundle infos to license lists.
        /// </summary>
        /// <param name="bundleInfo">The imported bundle info.</param>
        private void AssignBundleInfoToLicenseList(BundleInfo bundleInfo)
        {
            // Merges all three lists so that a bundle row can match a license of any type. If more
            // than one item in the merged list has the row's LicenseId, SingleOrDefault throws,
            // which stops the remaining rows and reaches the caller's catch block.
            var licenseItemModelList = this.BaseLicenseList.Union(this.OptionalLicenseList).Union(this.UpgradeLicenseList).ToList();

            foreach (var bundleRow in bundleInfo.GetBundleInfoList())
            {
                var myLicenseItemModel = licenseItemModelList.SingleOrDefault(x => x.LicenseId == bundleRow.Key);
                if (myLicenseItemModel != null)
                {
                    // Marks the existing item in place; this flag is what OnActivate filters on.
                    // The lists themselves are not replaced, so this view model raises no
                    // notification here.
                    myLicenseItemModel.LicenseActivated = true;

                    // Set multiplicity of upgrade licenses
                    if (myLicenseItemModel.Type == LicenseType.UpgradeLicense)
                    {
                        // Only upgrade licenses take the row value as their multiplicity, which
                        // OnActivate then uses as the factor. For base and optional licenses the
                        // value is ignored.
                        myLicenseItemModel.LicenseMultiplicity = bundleRow.Value;
                    }
                }
                else
                {
                    // An unknown LicenseId shows one message box for that row, and the loop
                    // continues with the remaining rows.
                    var notFoundMessage = string.Format(Resources.LicenseNotFound, bundleRow.Key);
                    MessageBox.Show(notFoundMessage, Resources.LicenseNotFoundMsgBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    BisLogger.Instance.WriteError("LicenseManagerViewModel::AssignBundleInfoToLicenseList() license of bundle info not found.");
                }
            }
        }

        private DelegateCommand importBundleInfoCommand;

        #endregion

        #region Command: ImportLicenseCommand

        /// <summary>
        /// Gets the import license command.
        /// </summary>
        public ICommand ImportLicenseCommand
        {
            get { return importLicenseCommand ?? (importLicenseCommand = new DelegateCommand(OnImportLicense)); }
        }

        /// <summary>
        /// Called when [import license].
        /// Handles the import license command.
        /// </summary>
        private void OnImportLicense()
        {
            // Starts as an empty string so that the error message in the catch block can still be
            // formatted if the failure happens before a file is chosen.
            string LicFile = "";

            try
            {
                var dlg = new Microsoft.Win32.OpenFileDialog()
                {
                    Filter = Resources.LicenseFilesFilter
                };

                if (dlg.ShowDialog() == true)
                {
                    LicFile = dlg.FileName;
                    using (FileStream fs = new FileStream(LicFile, FileMode.Open, FileAccess.Read))
                    {
                        // Split the path of the license file
                        var splittedPath = LicFile.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

                        // The buffer is sized to the full file length, and the length is cast to
                        // int for the Read call.
                        byte[] license = new byte[fs.Length];
                        fs.Read(license, 0, (int)fs.Length);

                        // Importing of the license
                        ImportFeatureManager.Instance.LicenseSource = Path.Combine(RepositoryPath, LicenseSourceSubDir, splittedPath[splittedPath.Length - 2]);

                        // LicenseSource has just been set to RepositoryPath, LicenseSourceSubDir
                        // and the name of the folder that holds the chosen file; for
                        // D:\in\Pack\a.lic, the backslash split gives [D:, in, Pack, a.lic], and
                        // element Length-2 is Pack. Import then receives the raw bytes, after
                        // which the feature service reloads its license files and the grids are
                        // refreshed, all while the stream is still open.
                        ImportFeatureManager.Instance.Import(license);

                        // Calling license service update to load new inserted license
                        SupportedFeatureService.Instance.LoadLicenseFiles();

                        // Reset data grids with new licence infos.
                        LoadLicenses();
                    }

                    // Logged only after the using block has closed the stream, and only if no step
                    // above threw.
                    BisLogger.Instance.WriteNormal("LicenseManagerViewModel::OnImportLicense() license was imported.");
                }
            }
            catch (Exception ex)
            {
                // The message names the chosen file; it is empty if no file was selected before
                // the failure.
                var errorMsg = String.Format(Resources.LicenseAddingError, LicFile, ex.Message);
                MessageBox.Show(errorMsg, Resources.LicenseAddingErrorMsgBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                BisLogger.Instance.WriteError("LicenseManagerViewModel::OnImportLicense get error: {0}", ex.Message);
            }
        }

        private DelegateCommand importLicenseCommand;

        #endregion
    }
}
