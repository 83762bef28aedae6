namespace HomePageInsights.View
{
    /// <summary>
    /// Company logo (click to upload) and company name at the top of the Insights tab; bound to
    /// InsightsRepository.CompanyLogoAndNameModel.
    /// </summary>
    public partial class CompanyLogoAndNameControl
    {
        public CompanyLogoAndNameControl()
        {
            InitializeComponent();
        }
    }
}
