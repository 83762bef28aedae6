/*
 * Wraps one Entity model as a bindable row whose selection can be toggled and reported. The
 * constructor copies every field of the model into properties stored through SetProperty. After
 * that, only IsEntitySelected writes back into the model, so edits to the other properties stay in
 * this view model. The EntitySelect command reads the current selection flag and raises Selected
 * or Deselected. Each event carries this instance in an EntityViewModelEventArgs, so listeners can
 * tell which row changed.
 */
namespace DLP.UI.ViewModel.CreateGroup
{
    using System;
    using System.Windows.Input;
    using DLP.UI.Commands;
    using DLP.UI.Model;
    using DLP.UI.Model.Attributes;
    using DLP.UI.ViewModel.Base;

    /// <summary>
    /// Event payload that hands listeners the row whose selection changed; the sender passed
    /// alongside it is the same instance.
    /// </summary>
    public class EntityViewModelEventArgs : EventArgs
    {
        public EntityViewModel EntityVM { get; private set; }

        public EntityViewModelEventArgs(EntityViewModel entityVM)
        {
            this.EntityVM = entityVM;
        }
    }

    public class EntityViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for IsEntitySelected; the setter keeps the model's IsSelected equal to it.
        /// </summary>
        private bool isSelected;

        public Entity EntityModel { get; set; }

        public bool IsEntitySelected
        {
            get { return this.isSelected; }
            // The flag is mirrored into EntityModel.IsSelected on every set, whatever SetProperty
            // does, so EntityModel must be assigned before this setter first runs.
            set { this.SetProperty(ref this.isSelected, value, nameof(this.IsEntitySelected)); this.EntityModel.IsSelected = value; }
        }

        private String entityNameField;
        public String EntityName
        {
            get { return this.entityNameField; }
            set { this.SetProperty(ref this.entityNameField, value, nameof(this.EntityName)); }
        }

        private EntityType entityTypeField;
        public EntityType EntityType
        {
            get { return this.entityTypeField; }
            set { this.SetProperty(ref this.entityTypeField, value, nameof(this.EntityType)); }
        }

        private double overDueBalanceField;
        public double OverDueBalance
        {
            get { return this.overDueBalanceField; }
            set { this.SetProperty(ref this.overDueBalanceField, value, nameof(this.OverDueBalance)); }
        }

        private String termsField;
        public String Terms
        {
            get { return this.termsField; }
            set { this.SetProperty(ref this.termsField, value, nameof(this.Terms)); }
        }

        private double avgDaysToPayField;
        public double AvgDaysToPay
        {
            get { return this.avgDaysToPayField; }
            set { this.SetProperty(ref this.avgDaysToPayField, value, nameof(this.AvgDaysToPay)); }
        }

        private String yearsField;
        public String Years
        {
            get { return this.yearsField; }
            set { this.SetProperty(ref this.yearsField, value, nameof(this.Years)); }
        }

        private String statusField;
        public String Status
        {
            get { return this.statusField; }
            set { this.SetProperty(ref this.statusField, value, nameof(this.Status)); }
        }

        private String countryField;
        public String Country
        {
            get { return this.countryField; }
            set { this.SetProperty(ref this.countryField, value, nameof(this.Country)); }
        }

        private String employmentTypeField;
        public String EmploymentType
        {
            get { return this.employmentTypeField; }
            set { this.SetProperty(ref this.employmentTypeField, value, nameof(this.EmploymentType)); }
        }

        private String mainPhoneField;
        public String MainPhone
        {
            get { return this.mainPhoneField; }
            set { this.SetProperty(ref this.mainPhoneField, value, nameof(this.MainPhone)); }
        }

        private String payFrequencyField;
        public String PayFrequency
        {
            get { return this.payFrequencyField; }
            set { this.SetProperty(ref this.payFrequencyField, value, nameof(this.PayFrequency)); }
        }

        private String hireDateField;
        public String HireDate
        {
            get { return this.hireDateField; }
            set { this.SetProperty(ref this.hireDateField, value, nameof(this.HireDate)); }
        }

        /// <summary>
        /// Numeric companion to the string HireDate, copied from the model's SortByHireDate;
        /// nothing in this class derives one from the other.
        /// </summary>
        private long sortByHireDateField;
        public long SortByHireDate
        {
            get { return this.sortByHireDateField; }
            set { this.SetProperty(ref this.sortByHireDateField, value, nameof(this.SortByHireDate)); }
        }

        private String employmentHoursField;
        public String EmploymentHours
        {
            get { return this.employmentHoursField; }
            set { this.SetProperty(ref this.employmentHoursField, value, nameof(this.EmploymentHours)); }
        }

        private String supervisorField;
        public String Supervisor
        {
            get { return this.supervisorField; }
            set { this.SetProperty(ref this.supervisorField, value, nameof(this.Supervisor)); }
        }

        /// <summary>
        /// Each read of this property creates a new DelegatedCommand wrapping EntitySelectAction.
        /// </summary>
        public ICommand EntitySelect => new DelegatedCommand(EntitySelectAction);

        public event EventHandler<EntityViewModelEventArgs> Selected;
        public event EventHandler<EntityViewModelEventArgs> Deselected;

        /// <summary>
        /// Does not flip the selection but reports the state IsEntitySelected already holds, so the
        /// flag must be updated before the command runs: true raises Selected and false raises
        /// Deselected. The parameter is ignored.
        /// </summary>
        private void EntitySelectAction(object param)
        {
            if (this.IsEntitySelected)
            {
                OnSelected();
            }
            else
            {
                OnDeselected();
            }
        }

        protected void OnSelected()
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave a null to invoke; with no subscribers nothing happens.
            EventHandler<EntityViewModelEventArgs> selected = Selected;
            if (selected != null)
            {
                selected(this, new EntityViewModelEventArgs(this));
            }
        }

        protected void OnDeselected()
        {
            // Same local-copy pattern as OnSelected, applied to the Deselected event.
            EventHandler<EntityViewModelEventArgs> deselected = Deselected;
            if (deselected != null)
            {
                deselected(this, new EntityViewModelEventArgs(this));
            }
        }

        /// <summary>
        /// A null eModel fails with a NullReferenceException on the first property read below.
        /// </summary>
        public EntityViewModel(Entity eModel)
        {
            // EntityModel is set first because the IsEntitySelected setter on the next line writes
            // into it; swapping these two lines would throw a NullReferenceException.
            this.EntityModel = eModel;
            this.IsEntitySelected = eModel.IsSelected;
            this.EntityName = eModel.Name;
            this.EntityType = eModel.EntityType;
            this.OverDueBalance = eModel.OverDueBalance;
            this.Terms = eModel.Terms;
            this.AvgDaysToPay = eModel.AvgDaysToPay;
            this.Years = eModel.Years;
            this.Status = eModel.Status;
            this.Country = eModel.Country;
            this.EmploymentType = eModel.EmploymentType;
            this.MainPhone = eModel.MainPhone;
            this.PayFrequency = eModel.PayFrequency;
            this.HireDate = eModel.HireDate;
            this.EmploymentHours = eModel.EmploymentHours;
            this.Supervisor = eModel.Supervisor;
            this.SortByHireDate = eModel.SortByHireDate;
        }
    }

}
