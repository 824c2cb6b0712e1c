namespace Ixdalin.Licensing.LicenseManager
{
    /// <summary>
    /// Kind of a licence, by the type code of the licence server.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// The values are the server's type codes. LicenseItemModel casts them directly, and
        /// OnActivate passes 1, 2 and 3, so don't renumber.
        /// </summary>
        BaseLicense = 1,
        OptionalLicense = 2,
        UpgradeLicense = 3
    }
}
