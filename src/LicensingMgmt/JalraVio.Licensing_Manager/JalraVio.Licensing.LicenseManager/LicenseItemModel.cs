using System;

namespace Ixdalin.Licensing.LicenseManager
{
    public class LicenseItemModel : NotificationObject
    {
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

                if (DateTime.MinValue == ExpiryDate) return stateString;
                if (DateTime.MaxValue == ExpiryDate) return Properties.Resources.StateActivationValid;
                stateString = string.Format(Properties.Resources.StateActivatedUntil, ExpiryDate);
                return stateString;
            }
        }
    }
}
