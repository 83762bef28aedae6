/*
 * Touches the PAAF experience view model's Instance property at construction but subscribes no
 * handlers.
 */
using ReceivePaymentActPaaf.ViewModel;

class ReceivePaymentActPaafEvents
{
    public ReceivePaymentActPaafEvents()
    {
        var viewModel = ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel.Instance;
    }
};
