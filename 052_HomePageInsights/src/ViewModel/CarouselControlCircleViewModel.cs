namespace HomePageInsights.ViewModel
{
    using HomePageInsights.Model;
    using ManagedCommon.BusienssObjects;


    /// <summary>
    /// Represents the view model for the carousel control circle view.
    /// </summary>
    internal class CarouselControlCircleViewModel : BusinessBase
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CarouselControlCircleViewModel" /> class.
        /// </summary>
        public CarouselControlCircleViewModel()
        {
        }

        #endregion Public Constructors
    }
}
