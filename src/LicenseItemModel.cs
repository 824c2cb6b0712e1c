/*
 * Holds one license's display data for binding; LicenseActivated, LicenseMultiplicity and
 * ExpiryDate raise change notifications when set, while the other properties do not. The status
 * constructor copies the ID, the name, the numeric type cast to LicenseType, and the expiry date
 * from a server status record.
 */
using System;
using Ixdalin.Licensing.Server;

namespace Ixdalin.Licensing.LicenseManager
{
    public class LicenseItemModel : NotificationObject
    {
        public LicenseItemModel()
        {
        }

        public LicenseItemModel(LicenseStatus status)
        {
            LicenseId = status.ID;
            LicenseName = status.name;
            Type = (LicenseType)status.type;
            ExpiryDate = status.expiryDate;
        }

        private bool licenseActivated;
        public bool LicenseActivated
        {
            get { return licenseActivated; }
            set
            {
                licenseActivated = value;
                RaisePropertyChange(() => LicenseActivated);
            }
        }

        public string LicenseName { get; set; } 
        public string LicenseId { get; set; }

        private long licenseMultiplicity;
        public long LicenseMultiplicity
        {
            get { return licenseMultiplicity; }
            set
            {
                licenseMultiplicity = value;
                RaisePropertyChange(()=>LicenseMultiplicity);
            }
        }

        public LicenseType Type { get; set; }

        private DateTime expiryDate;
        public DateTime ExpiryDate
        {
            get { return expiryDate; }
            set
            {
                expiryDate = value;
                RaisePropertyChange(()=>ExpiryDate);
            }
        }

        public string State
        {
            get
            {
                var stateString = string.Empty;

                // MinValue is the default for an expiry that was never set, so it yields an empty
                // state; MaxValue means there is no expiry and yields the valid-activation text.
                if (DateTime.MinValue == ExpiryDate) return stateString;
                if (DateTime.MaxValue == ExpiryDate) return Properties.Resources.StateActivationValid;
                // Any other date is placed into the activated-until format string, so an expiry
                // 259 days from today shows that calendar date.
                stateString = string.Format(Properties.Resources.StateActivatedUntil, ExpiryDate);
                return stateString;
            }
        }
    }
}
