/*
 * Tests the licence manager's view model, licence reader and item model against a throwaway
 * repository of licence files and activation records on disk. Each test writes its licences with
 * WriteLicense, then sets ActivationManager.Instance.RepositoryPath, and only then builds the
 * object under test, so the files exist when the path is set. xUnit makes a new instance of the
 * class for every test, so each test gets its own empty folder, which Dispose deletes with
 * everything in it.
 */
using System;
using System.IO;
using System.Linq;
using Ixdalin.Licensing.LicenseManager.Properties;
using Ixdalin.Licensing.Server;
using Xunit;

namespace Ixdalin.Licensing.LicenseManager.Tests
{
    // One class, so that the tests, which share ActivationManager.Instance, run one after another.
    public class LicenseManagerTests : IDisposable
    {
        /// <summary>
        /// A fresh folder under the temp path, named by a GUID without hyphens, so one run never
        /// sees another's files.
        /// </summary>
        private readonly string repository = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(repository, true);
        }

        [Fact]
        public void ViewModelListsEachLicenceInItsList()
        {
            // One licence of each type code (1 base, 2 optional, 3 upgrade), so each list is
            // expected to hold exactly one id.
            WriteLicense("{B}", "Base", 1);
            WriteLicense("{O}", "Option", 2);
            WriteLicense("{U}", "Upgrade", 3);
            ActivationManager.Instance.RepositoryPath = repository; // as App does at start

            var viewModel = new LicenseManagerViewModel();

            Assert.Equal(new[] { "{B}" }, viewModel.BaseLicenseList.Select(x => x.LicenseId));
            Assert.Equal(new[] { "{O}" }, viewModel.OptionalLicenseList.Select(x => x.LicenseId));
            Assert.Equal(new[] { "{U}" }, viewModel.UpgradeLicenseList.Select(x => x.LicenseId));
            Assert.Equal("Upgrade", viewModel.UpgradeLicenseList[0].LicenseName);
        }

        [Fact]
        public void ReaderTakesTheExpiryDateOfARecordUnlessItsStatusIsOneOrTwo()
        {
            // The record with status 0 is expected to keep 2030-05-01, while statuses 1 and 2 are
            // expected to give DateTime.MinValue, even when the record says "unlimited", as for
            // {2}.
            WriteLicense("{0}", "Status 0", 1, "Status=0\nExpiryDate=2030-05-01");
            WriteLicense("{1}", "Status 1", 1, "Status=1\nExpiryDate=2030-05-01");
            WriteLicense("{2}", "Status 2", 2, "Status=2\nExpiryDate=unlimited");
            ActivationManager.Instance.RepositoryPath = repository;

            var dates = new LicenseReader().Read().ToDictionary(x => x.LicenseId, x => x.ExpiryDate);

            Assert.Equal(new DateTime(2030, 5, 1), dates["{0}"]);
            Assert.Equal(DateTime.MinValue, dates["{1}"]);
            Assert.Equal(DateTime.MinValue, dates["{2}"]);
        }

        [Fact]
        public void StateIsEmptyWithoutDateValidWhenUnlimitedElseTheDate()
        {
            var date = new DateTime(2030, 5, 1);
            // DateTime.MaxValue stands for an unlimited activation. A model with no date set keeps
            // the default DateTime.MinValue and is expected to show an empty state.
            var unlimited = new LicenseItemModel { ExpiryDate = DateTime.MaxValue }.State;

            Assert.Equal(string.Empty, new LicenseItemModel().State);
            Assert.NotEmpty(unlimited);
            Assert.Equal(Resources.StateActivationValid, unlimited);
            Assert.Equal(string.Format(Resources.StateActivatedUntil, date), new LicenseItemModel { ExpiryDate = date }.State);
        }

        [Fact]
        public void RaisePropertyChangeNamesThePropertyAndRefusesOtherExpressions()
        {
            var model = new LicenseItemModel();
            string changed = null;
            model.PropertyChanged += (sender, e) => changed = e.PropertyName;

            model.LicenseActivated = true;

            Assert.Equal(nameof(LicenseItemModel.LicenseActivated), changed);
            // A lambda that returns a constant names no property, so the call is expected to throw
            // with the resource text as its message.
            var error = Assert.Throws<ArgumentException>(() => model.RaisePropertyChange(() => 1));
            Assert.Equal(Resources.NotificationObjectArgumentException, error.Message);
        }

        private void WriteLicense(string id, string name, int type, string activationRecord = null)
        {
            // Licence files go two folders down, in LicenseSource\Bundle. An activation record, if
            // one is given, sits at the top of the repository, named after the bare id with no
            // extension.
            var folder = Path.Combine(repository, "LicenseSource", "Bundle");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, id + ".lic"), string.Format("ID={0}\nName={1}\nType={2}\n", id, name, type));
            if (activationRecord != null) File.WriteAllText(Path.Combine(repository, id), activationRecord);
        }
    }
}
