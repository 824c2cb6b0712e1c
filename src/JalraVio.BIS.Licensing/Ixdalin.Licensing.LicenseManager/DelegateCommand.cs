namespace Ixdalin.Licensing.LicenseManager
{
   public class DelegateCommand : DelegateCommand<object>
    {
    }
}
