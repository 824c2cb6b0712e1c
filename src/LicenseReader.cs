/*
 * Builds the list of license items to display. When a repository path is set, each available
 * license is first reconciled against ActivationManager's pending-validation list and then wrapped
 * in a LicenseItemModel. Without a repository path the result is an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Licensing.Server;
using Ixdalin.Licensing.LicenseManager.Properties;
using Bis.Core;
using System.Runtime.CompilerServices;

namespace Ixdalin.Licensing.LicenseManager
{
    public class LicenseReader
    {
        #region Public methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<LicenseItemModel> Read()
        {
            if (!string.IsNullOrEmpty(ActivationManager.Instance.RepositoryPath))
            {
                List<LicenseStatus> availableLicenses = ActivationManager.Instance.AvailableLicenses;
                List<LicenseStatus> pendingcheckactivatedLicenses = ActivationManager.Instance.PendingValidateActivatedLicenses;
                // UpdateStatus changes each LicenseStatus before it is wrapped, and ToList makes
                // this run at once, one time per license.
                return availableLicenses.Select(x => { UpdateStatus(x, pendingcheckactivatedLicenses); return new LicenseItemModel(x); }).ToList();
            }
            else
                return new List<LicenseItemModel>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateStatus(LicenseStatus licenseToupdate, List<LicenseStatus> pendingcheckactivatedLicenses)
        {
            // Every pending entry with a matching ID is applied, so with duplicate IDs the last
            // copyable expiry date wins.
            foreach (var license in pendingcheckactivatedLicenses)
            {
                if (licenseToupdate.ID == license.ID)
                {
                    // Statuses 1 and 2 leave the expiry date unchanged and log an error instead.
                    if (license.licStatus != 2 && license.licStatus != 1)
                    {
                        licenseToupdate.expiryDate = license.expiryDate;
                    }
                    else
                    {
                        BisLogger.Instance.WriteError(Resources.BackupfailureErrorMsg);
                    }
                }
            }
        }
        #endregion
    }
}
