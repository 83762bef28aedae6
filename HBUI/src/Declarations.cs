// The HomeBase UI's views, view models, models and commands that the features bridge (040) drives; the tree holds
// only the images of this assembly. The home page shows the signed-in user, the company and its registration status
// as the host settings ($QBHOST_INI) give them: [IUS] User, [Host] CompanyName and [Host] RegistrationStatus.
// The company information editor keeps what the host sets and raises the events the bridge forwards to the host.
using System;
using System.Windows.Controls;
using HBUI.Commands;
using HBUI.Model;
using HBUI.ViewModel;
using ManagedCommon.Utils;

namespace HBUI.View
{
    public class HomeBaseView : UserControl
    {
        public HomeBaseView()
        {
            DataContext = HomeBaseViewModel.Instance;
        }

        public void Cleanup()
        {
            DataContext = null;
        }

        public void SetRegistrationStatus()
        {
            HomeBaseViewModel.Instance.RegistrationStatus = HostSettings.Read("Host", "RegistrationStatus");
        }

        public void RefreshSignInUserName()
        {
            HomeBaseViewModel.Instance.SignInUserName = HostSettings.Read("IUS", "User");
        }

        public void RefreshMyCompanyUI()
        {
            HomeBaseViewModel.Instance.CompanyName = HostSettings.Read("Host", "CompanyName");
        }
    }
}

namespace HBUI.ViewModel
{
    public class HomeBaseViewModel
    {
        public static HomeBaseViewModel Instance { get; } = new HomeBaseViewModel();

        public string SignInUserName { get; set; }

        public string CompanyName { get; set; }

        public string RegistrationStatus { get; set; }

        public void Cleanup()
        {
            SignInUserName = null;
            CompanyName = null;
            RegistrationStatus = null;
        }
    }

    /// <summary>The company information editor's buttons and the payroll contact the host pushes.</summary>
    public class CompanyInfoEditViewModel
    {
        public static CompanyInfoEditViewModel Instance { get; } = new CompanyInfoEditViewModel();

        public event EventHandler<CompanyInfoEditCommandEventArgs> CompanyInfoEditCommandExecuted;

        public string PayrollContact { get; private set; }

        public string PayrollTitle { get; private set; }

        public string PayrollPhone { get; private set; }

        public void SetPayrollData(string payrollContact, string payrollTitle, string payrollPhone)
        {
            PayrollContact = payrollContact;
            PayrollTitle = payrollTitle;
            PayrollPhone = payrollPhone;
        }

        /// <summary>A button of the editor was pressed.</summary>
        public void ExecuteCommand(string commandName)
        {
            CompanyInfoEditCommandExecuted?.Invoke(this, new CompanyInfoEditCommandEventArgs(commandName));
        }
    }
}

namespace HBUI.Model
{
    /// <summary>A field of the company information whose new value the host is asked to validate.</summary>
    public class ValidateDataChangeEventArgs : EventArgs
    {
        public ValidateDataChangeEventArgs(string fieldName, string value)
        {
            FieldName = fieldName;
            Value = value;
        }

        public string FieldName { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>The company information being edited: OK and each changed field go to the host, which sets the results.</summary>
    public class CompanyInfoEditModel
    {
        public static CompanyInfoEditModel Instance { get; } = new CompanyInfoEditModel();

        public event EventHandler CompanyInfoEditOKButtonPressed;

        public event EventHandler<ValidateDataChangeEventArgs> CompanyInfoEditValidateDataChange;

        /// <summary>The host's answer to the last validation.</summary>
        public int FieldValidationStatus { get; set; }

        public int DocumentAttachedState { get; set; }

        public void PressOK()
        {
            CompanyInfoEditOKButtonPressed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks the host to validate the field's new value; its answer (FieldValidationStatus) is returned.</summary>
        public int ValidateDataChange(string fieldName, string value)
        {
            CompanyInfoEditValidateDataChange?.Invoke(this, new ValidateDataChangeEventArgs(fieldName, value));
            return FieldValidationStatus;
        }
    }
}

namespace HBUI.Commands
{
    /// <summary>The editor's button (command) that was pressed.</summary>
    public class CompanyInfoEditCommandEventArgs : EventArgs
    {
        public CompanyInfoEditCommandEventArgs(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }
}
