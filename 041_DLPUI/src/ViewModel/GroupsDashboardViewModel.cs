/*
 * Holds the customer, vendor and employee group tabs of the groups dashboard, along with which
 * tabs are visible and which is selected. The parameterless constructor builds all three tab view
 * models, shows every tab and selects the customer tab. Each one-argument constructor takes a
 * single ready-made tab view model, then shows and selects only that tab. The other two tab
 * properties are left null. Every visibility and selection flag goes through SetProperty so the
 * bound view updates.
 */
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using System;

namespace DLP.UI.ViewModel
{
    public class GroupsDashboardViewModel : BaseViewModel, IViewModel<bool>
    {
        private bool isVendorTabVisibleField;
        private bool isEmployeeTabVisibleField;
        private bool isCustomerTabVisibleField;
        private bool isCustomerTabSelectedField;
        private bool isVendortTabSelectedField;
        private bool isEmployeeTabSelectedField;

        public CustomerTabViewModel CustomerGroups { get; set; }
        public VendorTabViewModel VendorGroups { get; set; }
        public EmployeeTabViewModel EmployeeGroups { get; set; }
        public bool IsVendorTabVisible
        {
            get { return this.isVendorTabVisibleField; }
            set
            {
                this.SetProperty(ref this.isVendorTabVisibleField, value);
            }
        }

        public bool IsEmployeeTabVisible
        {
            get { return this.isEmployeeTabVisibleField; }
            set
            {
                this.SetProperty(ref this.isEmployeeTabVisibleField, value);
            }
        }

        public bool IsCustomerTabVisible
        {
            get { return this.isCustomerTabVisibleField; }
            set
            {
                this.SetProperty(ref this.isCustomerTabVisibleField, value);
            }
        }

        public bool IsCustomerTabSelected
        {
            get { return this.isCustomerTabSelectedField; }
            set
            {
                this.SetProperty(ref this.isCustomerTabSelectedField, value);
            }
        }

        public bool IsVendorTabSelected
        {
            get { return this.isVendortTabSelectedField; }
            set { this.SetProperty(ref this.isVendortTabSelectedField, value); }
        }

        public bool IsEmployeeTabSelected
        {
            get { return this.isEmployeeTabSelectedField; }
            set
            {
                this.SetProperty(ref this.isEmployeeTabSelectedField, value);
            }
        }

        /// <summary>
        /// The tab view models are constructed here, so their own loading runs up front. The
        /// employee tab, for instance, queries permissions and reads its groups in its constructor.
        /// </summary>
        public GroupsDashboardViewModel()
        {
            this.CustomerGroups = new CustomerTabViewModel();
            this.VendorGroups = new VendorTabViewModel();
            this.EmployeeGroups = new EmployeeTabViewModel();
            this.IsVendorTabVisible = true;
            this.IsCustomerTabVisible = true;
            this.IsEmployeeTabVisible = true;
            this.IsCustomerTabSelected = true;
            this.IsVendorTabSelected = false;
            this.IsEmployeeTabSelected = false;
        }

        /// <summary>
        /// Customer-only mode: VendorGroups and EmployeeGroups stay null while their tabs are
        /// hidden.
        /// </summary>
        public GroupsDashboardViewModel(CustomerTabViewModel custGroupVM)
        {
            this.CustomerGroups = custGroupVM;
            this.IsCustomerTabVisible = true;
            this.IsVendorTabVisible = false;
            this.IsEmployeeTabVisible = false;
            this.IsCustomerTabSelected = true;
            this.IsVendorTabSelected = false;
            this.IsEmployeeTabSelected = false;
        }

        /// <summary>
        /// Vendor-only mode: CustomerGroups and EmployeeGroups stay null while their tabs are
        /// hidden.
        /// </summary>
        public GroupsDashboardViewModel(VendorTabViewModel vendorGroupVM)
        {
            this.VendorGroups = vendorGroupVM;
            this.IsVendorTabVisible = true;
            this.IsCustomerTabVisible = false;
            this.IsEmployeeTabVisible = false;
            this.IsVendorTabSelected = true;
            this.IsCustomerTabSelected = false;
            this.IsEmployeeTabSelected = false;
        }

        /// <summary>
        /// Employee-only mode: CustomerGroups and VendorGroups stay null while their tabs are
        /// hidden.
        /// </summary>
        public GroupsDashboardViewModel(EmployeeTabViewModel employeeGroupVM)
        {
            this.EmployeeGroups = employeeGroupVM;
            this.IsEmployeeTabVisible = true;
            this.IsVendorTabVisible = false;
            this.IsCustomerTabVisible = false;
            this.IsEmployeeTabSelected = true;
            this.IsCustomerTabSelected = false;
            this.IsVendorTabSelected = false;
        }

        #region IViewModel
        /// <summary>
        /// CanCancel is fixed at true, and the two events complete the IViewModel&lt;bool&gt;
        /// members.
        /// </summary>
        public bool CanCancel => true;
        public event EventHandler<CancelledEventArgs<bool>> Cancelled;
        public event EventHandler<FinishedEventArgs<bool>> Finished;
        #endregion
    }
}
