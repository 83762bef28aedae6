namespace HomePageInsights.ViewModel
{
    using ManagedCommon.BusienssObjects;
    
    /// <summary>
    /// Represents the base view model for the InsightsControlView
    /// user control view.
    /// </summary>
    public class InsightsViewModelBase : BusinessBase
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InsightsViewModelBase" />
        /// class.
        /// </summary>
        public InsightsViewModelBase()
        {
        }

        #endregion Public Constructors
    }
}
