/*
 * When constructed, subscribes this object's handlers to the company-info edit model's OK-press
 * and validation-change events and to the edit view model's command event.
 */
using HBUI.Commands;
using HBUI.Model;
using HBUI.ViewModel;

partial class CompanyInfoEditViewModelEvent
{
    public CompanyInfoEditViewModelEvent()
    {
        var viewModel = CompanyInfoEditModel.Instance;
        viewModel.CompanyInfoEditOKButtonPressed += OnSaveExecuted;
        viewModel.CompanyInfoEditValidateDataChange += OnValidateDataChange;
        HBUI.ViewModel.CompanyInfoEditViewModel.Instance.CompanyInfoEditCommandExecuted += OnButtonPressed;
    }

};
