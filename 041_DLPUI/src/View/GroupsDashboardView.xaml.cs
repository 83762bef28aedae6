using System;
using System.Windows.Controls;
using DLP.UI.Model;
using DLP.UI.ViewModel;

namespace DLP.UI.View
{
    /// <summary>
    /// The groups dashboard the host opens (040's CreateGroupsDashboard): showTab names the one tab
    /// to show (Customer, Vendor or Employee, or its entity number 1-3); anything else shows all three.
    /// </summary>
    public partial class GroupsDashboardView : UserControl
    {
        public GroupsDashboardView(string showTab)
        {
            InitializeComponent();
            DataContext = CreateViewModel(showTab);
        }

        internal static GroupsDashboardViewModel CreateViewModel(string showTab)
        {
            GroupModel.QBDomainType tab;
            if (!Enum.TryParse((showTab ?? string.Empty).Trim(), true, out tab) || !Enum.IsDefined(typeof(GroupModel.QBDomainType), tab))
            {
                return new GroupsDashboardViewModel();
            }
            switch (tab)
            {
                case GroupModel.QBDomainType.CUSTOMER:
                    return new GroupsDashboardViewModel(new CustomerTabViewModel());
                case GroupModel.QBDomainType.VENDOR:
                    return new GroupsDashboardViewModel(new VendorTabViewModel());
                default:
                    return new GroupsDashboardViewModel(new EmployeeTabViewModel());
            }
        }
    }
}
