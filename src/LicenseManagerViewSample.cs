/*
 * Supplies three fixed lists of two sample licenses each, in the shape of the base, optional and
 * upgrade lists a license view can bind to. Each getter builds its list on first access and caches
 * it in a backing field. Later reads return the same instance, so edits to a list persist. The
 * lists show different states: the base list varies activation, the optional list varies expiry,
 * and the upgrade list varies multiplicity.
 */
using System;
using System.Collections.Generic;

namespace Ixdalin.Licensing.LicenseManager
{
    public class LicenseManagerViewSample
    {
        private List<LicenseItemModel> baseLicenseList;
        public List<LicenseItemModel> BaseLicenseList
        {
            get
            {
                // The ?? returns the cached list once it is set; otherwise the assignment
                // expression both stores the new list and returns it.
                return baseLicenseList ??
                       (baseLicenseList = new List<LicenseItemModel>
                               {
                                   new LicenseItemModel
                                       {
                                           // This entry leaves ExpiryDate at its default MinValue,
                                           // so its State is empty, while the next entry's
                                           // MaxValue shows the valid-activation text.
                                           LicenseActivated = false,
                                           LicenseName = "Compact Mode",
                                           LicenseId = "{C6122504-49E4-432C-8129-B09E397DBBD5}"
                                       },
                                   new LicenseItemModel
                                       {
                                           LicenseActivated = true,
                                           LicenseName = "2 September",
                                           LicenseId = "{364af31d-2e44-42a2-82ce-64b742d57fc3}",
                                           ExpiryDate = DateTime.MaxValue
                                       }
                               });
            }
        }

        private List<LicenseItemModel> optionalLicenseList;
        public List<LicenseItemModel> OptionalLicenseList
        {
            get
            {
                // Today is read only once, when this list is first built, so the 259-day expiry of
                // the second entry stays fixed to that day afterwards.
                return optionalLicenseList ??
                       (optionalLicenseList = new List<LicenseItemModel>
                               {
                                   new LicenseItemModel
                                       {
                                           // A MaxValue expiry here renders as valid without a
                                           // date, in contrast to the dated second entry, which
                                           // goes through the activated-until format.
                                           LicenseActivated = false,
                                           LicenseName = "Compact Mode",
                                           LicenseId = "{C6122504-49E4-432C-8129-B09E397DBBD5}",
                                           ExpiryDate = DateTime.MaxValue
                                       },
                                   new LicenseItemModel
                                       {
                                           LicenseActivated = true,
                                           LicenseName = "2 September",
                                           LicenseId = "{364af31d-2e44-42a2-82ce-64b742d57fc3}",
                                           ExpiryDate = DateTime.Today.AddDays(259)
                                       }
                               });
            }
        }

        private List<LicenseItemModel> upgradeLicenseList;
        public List<LicenseItemModel> UpgradeLicenseList
        {
            get
            {
                // The upgrade entries set only LicenseMultiplicity, to 36 and 10, and leave expiry
                // at MinValue, so both of their States are empty.
                return upgradeLicenseList ??
                       (upgradeLicenseList = new List<LicenseItemModel>
                               {
                                   new LicenseItemModel
                                       {
                                           LicenseActivated = false,
                                           LicenseName = "Compact Mode",
                                           LicenseId = "{C6122504-49E4-432C-8129-B09E397DBBD5}",
                                           LicenseMultiplicity = 36
                                       },
                                   new LicenseItemModel
                                       {
                                           LicenseActivated = true,
                                           LicenseName = "2 September",
                                           LicenseId = "{364af31d-2e44-42a2-82ce-64b742d57fc3}",
                                           LicenseMultiplicity = 10
                                       }
                               });
            }
        }
    }
}
