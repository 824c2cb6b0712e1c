using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Ixdalin.Licensing.LicenseManager;
using Ixdalin.Licensing.LicenseManager.Properties;
using System.Runtime.CompilerServices;

namespace Ixdalin.Licensing.LicenseManager
{
    public class NotificationObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaisePropertyChange<T>(Expression<Func<T>> propertyEx)
        {
            var lambda = propertyEx.Body as MemberExpression;
            if (lambda == null) throw (new ArgumentException(Resources.NotificationObjectArgumentException));

            var propertyName = lambda.Member.Name;
            RaisePropertyChanged(propertyName);
        }
        #endregion
    }
}
