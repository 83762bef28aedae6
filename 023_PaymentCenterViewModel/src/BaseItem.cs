/*
 * Lets view-model classes raise PropertyChanged by name. NotifyPropertyChanged sends nothing when
 * no handler is attached, and subclasses can override it.
 */
using System.ComponentModel;
using PaymentCenter.Commands;

namespace PaymentCenter.ViewModel
{
    public class BaseItem : INotifyPropertyChanged
    {

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
