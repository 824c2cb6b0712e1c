/*
 * Wraps a parameterless action as a command that ignores its parameter.
 */
using System;

namespace Ixdalin.Licensing.LicenseManager
{
   public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute) : base(parameter => execute())
        {
        }
    }
}
