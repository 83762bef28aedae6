using System.ComponentModel;

namespace ManagedCommon.BusienssObjects
{
    /// <summary>Base of the business objects that views bind to: tells them when a property changes.</summary>
    public class BusinessBase : INotifyPropertyChanged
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

        /// <summary>Tells the views that each of the named properties changed.</summary>
        public void NotifyPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                NotifyPropertyChanged(propertyName);
            }
        }
    }
}
