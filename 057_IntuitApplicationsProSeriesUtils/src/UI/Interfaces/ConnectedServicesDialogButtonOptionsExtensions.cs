/*
 * Maps a dialog's generic button result onto the connected-services dialog's own choices: the
 * primary button means sign in now and the secondary button means continue.
 */
namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    public static class ConnectedServicesDialogButtonOptionsExtensions
    {
        public static ConnectedServicesDialogButtonOptions SelectedButtonOptions_To_ConnectedServicesDialogButtonOptions(this SelectedButtonOptions selectedOption)
        {
            switch (selectedOption)
            {
                case Interfaces.SelectedButtonOptions.ePrimarySelected:
                    return Interfaces.ConnectedServicesDialogButtonOptions.eSignInNow;
                case Interfaces.SelectedButtonOptions.eSecondarySelected:
                    return Interfaces.ConnectedServicesDialogButtonOptions.eContinue;
                // Any other value, including an integer cast to the enum that names no member,
                // throws instead of falling back to a default.
                default:
                    throw new System.ArgumentException("Unsupported value of type " + typeof(SelectedButtonOptions).ToString(), nameof(selectedOption) );
            }
        }
    }
}
