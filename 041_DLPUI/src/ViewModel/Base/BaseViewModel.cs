using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DLP.UI.ViewModel.Base
{
    /// <summary>
    /// Base class designated for ViewModel classes.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Sets the new value for a given property and raises PropertyChanged if
        /// the new value is different from the current.
        /// </summary>
        /// <typeparam name="T">Hypothetical property type.</typeparam>
        /// <param name="storage">Destination variable for new value.</param>
        /// <param name="value">Property value to be set.</param>
        /// <param name="propertyName">Name of the property to notify on change.</param>
        /// <returns>A value indicating whether the property's value is changed or not.</returns>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            var changed = false;

            // Object.Equals handles null on either side and uses the type's own Equals, so
            // assigning an equal value raises no notification. The method returns true only when
            // the value was stored.
            if (!Object.Equals(storage, value))
            {
                changed = true;
                storage = value;
                // The value is stored before notifying, so handlers that read the property see the
                // new value.
                this.OnPropertyChanged(propertyName);
            }

            return changed;
        }

        /// <summary>
        /// Event that gets raised when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raisers the PropertyChagned for a given property.
        /// </summary>
        /// <param name="propertyname">Name of the property which value got changed.</param>
        protected void OnPropertyChanged(string propertyname)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
