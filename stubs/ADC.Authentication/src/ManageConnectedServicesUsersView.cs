// Stand-in for ADC.Authentication's Manage Connected Services Users view: the product sets the texts and
// help link the view shows through its shared Configuration. No view is shown here; the configuration is kept.
namespace Intuit.Applications.ADC.Authentication.Views.ManageConnectedServicesUsers
{
    public class ManageConnectedServicesUsersViewConfiguration
    {
        public string Tip { get; set; }
        public string AccessColumnHeaderText { get; set; }
        public string ProductRoleHeaderText { get; set; }
        public string RolesHelpLink { get; set; }
    }

    public class ManageConnectedServicesUsersView
    {
        public static ManageConnectedServicesUsersViewConfiguration Configuration { get; set; }
    }
}
