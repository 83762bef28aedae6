using System.ComponentModel;

/// <summary>
/// Base item in the memory model that provides Property Changed (bat the Business rules and is also
/// a model item) and also provides a way to notify listeners of changed model items
/// </summary>
namespace QBMoneyBar.Items
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    /// <summary>
    /// Base item in the memory model that provides Property Changed (bat the Business rules and is also
    /// a model item) and also provides a way to notify listeners of changed model items
    /// </summary>
    public class EmailBaseItem : INotifyPropertyChanged 
    {
        #region Events

        /// <summary>
        /// Event NotifyPropertyChanged - created when changes to a model item happen
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyHasChanged
        /// </summary>
        /// <param name="propName"></param>
        protected virtual void NotifyPropertyChanged(string propName)
        {
            // Nothing is raised when there are no subscribers. Handlers run synchronously on the
            // caller's thread, so an exception in a handler surfaces in the setter that raised it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }

}
