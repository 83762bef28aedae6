namespace HomePageInsights.ViewModel
{
    using HomePageInsights.Model;
    using HomePageInsights.View;
    using System.Windows.Controls;

    /// <summary>
    /// Represents the view model factory to create an instance of insights 
    /// main user control.
    /// </summary>
    public class InsightsViewModelFactory
    {
        #region Private Fields

        /// <summary>
        /// Single shared main control for the whole process; created once and reused by later
        /// calls.
        /// </summary>
        private static InsightsMainUserControl mainUserCtrlObj;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Returns the view model of main home page tab.
        /// </summary>
        /// <returns>InssightsViewModelBase object.</returns>
        public static InsightsViewModelBase GetInsightsTabViewModel()
        {
            // A new view model is built on every call, unlike the main control, which is cached.
            return new InsightsViewModel();
        }

        /// <summary>
        /// Returns the main home page tab view after assigning the view model to its datacontext.
        /// </summary>
        /// <param name="viewModel">View model of main home page tab</param>
        /// <returns>UserControl object.</returns>
        public static UserControl GetInsightsTabView(InsightsViewModelBase viewModel)
        {
            // Only the first caller's view model is attached; later calls get the same control and
            // their view model argument is ignored.
            if (null == mainUserCtrlObj)
            {
                mainUserCtrlObj = new InsightsMainUserControl(viewModel);
            }

            return mainUserCtrlObj;
        }

        /// <summary>
        /// Returns the previously created main user control object.
        /// </summary>
        /// <returns>InsightsMainUserControl object, or null if none was created yet.</returns>
        public static InsightsMainUserControl GetInsightsTabView()
        {
            // The host's print and left-navigation calls come here; the tab is made on first need.
            return mainUserCtrlObj ?? (InsightsMainUserControl)GetInsightsTabView(GetInsightsTabViewModel());
        }

        /// <summary>
        /// Returns insights carousel control thorugh factory object.
        /// </summary>
        /// <param name="viewModel">Main insights views model object.</param>
        /// <returns>UserControl object.</returns>
        public static UserControl GetInsightsCarouselView(InsightsViewModelBase viewModel)
        {
            // Each call builds a new carousel control bound to the given view model; nothing is
            // cached here.
            return new InsightsCarouselControl(viewModel);
        }

        /// <summary>
        /// Returns insights color bar control thorugh factory object.
        /// </summary>
        /// <param name="viewModel">Main insights views model object.</param>
        /// <returns>UserControl object.</returns>
        public static UserControl GetInsightsColorBarView(InsightsViewModelBase viewModel)
        {
            return new InsightsColorBarControl(viewModel);
        }

        /// <summary>
        /// Returns insights doughnut control thorugh factory object.
        /// </summary>
        /// <param name="viewModel">Main insights views model object.</param>
        /// <returns>UserControl object.</returns>
        public static UserControl GetInsightsDoughnutView(InsightsViewModelBase viewModel)
        {
            return new InsightsDoughnutControl(viewModel);
        }

        #endregion Public Methods
    }
}
