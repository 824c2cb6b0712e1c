/*
 * Implements property-change notification. Callers name the changed property with a lambda such as
 * () => Name instead of a string, and the name is read from the expression's member.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Ixdalin.Licensing.LicenseManager.Properties;

namespace Ixdalin.Licensing.LicenseManager
{
    public class NotificationObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChange<T>(Expression<Func<T>> propertyEx)
        {
            var memberExpression = propertyEx.Body as MemberExpression;
            // Only a plain member-access body is accepted; a method-call or conversion body
            // throws.
            if (memberExpression == null) throw new ArgumentException(Resources.NotificationObjectArgumentException);

            var propertyName = memberExpression.Member.Name;
            RaisePropertyChanged(propertyName);
        }
        #endregion
    }
}
