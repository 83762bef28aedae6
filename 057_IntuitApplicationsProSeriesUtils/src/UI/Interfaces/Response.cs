namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
	/// <summary>
	/// eResponseSystemClose is 0, so an unset or default value reads as a system close.
	/// </summary>
	public enum MessageResponseStatus
	{
		eResponseSystemClose, 
		eResponseClose,
		eResponseOK,
		eResponseCancel,
		eResponseContinue,
	}

	/// <summary>
	/// ResponseNo is 0 and is therefore the default value.
	/// </summary>
	public enum QuestionResponseStatus
	{
		ResponseNo,
		ResponseYes,
		ResponseCancel
	}

    /// <summary>
    /// Set of buttons to display on Connected Services Multipurpose Alert Message
    /// </summary>
    public enum ConnectedServicesDialogButtonOptions
    {
        /// <summary>
        /// Returned by DisplayExpiredSessionAlertMessageDialog.
        /// </summary>
        eSignInNow, //Onscreen text = "Sign In Now"
        eContinue //Onscreen text = "Continue"
    }
}
