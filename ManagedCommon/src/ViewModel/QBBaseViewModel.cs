using System.ComponentModel;

namespace ManagedCommon.ViewModel
{
    /// <summary>Base of the host's WPF view models: tells the view when a property changes.</summary>
    public class QBBaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
