using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    /// <summary>
    /// In methods with an optional parent, default(IntPtr) is IntPtr.Zero, meaning no owner window
    /// is passed.
    /// </summary>
    public interface IDialogPresenter
    {
        /// <summary>
        /// Produces a "waiting..." dialog (with mouse hour glass) while a function is executed (possibly on a new thread).  
        /// The waiting dialog is closed once the function is finished executing.
        /// </summary>
        /// <param name="funcToRun">Function runs in another thread.</param>
        /// <param name="parent">Parent window that will set up Modality.</param>
        object DisplayWaitingDialog(Func<object> funcToRun,  IntPtr parent);
        /// <summary>
        /// Display a web browser dialog displaying the specified url.
        /// </summary>
        /// <param name="title">Title for the dialog.</param>
        /// <param name="url">Url for the website to display in the web browser.</param>
        /// <param name="width">Width of the dialog.</param>
        /// <param name="height">Height of the dialog.</param>
        void DisplayWebBrowser(string title, string url, int width, int height, IntPtr parent);

        /// <summary>
        /// This overload takes a list of hyperlinked text and no parent window.
        /// </summary>
        void DisplayErrorMessageDialog(List<HyperlinkedText> hyperLinkedTextList);

        /// <summary>
        /// Parent is optional here, unlike in LaunchQuestionMessageDialog and LaunchMessageDialog.
        /// </summary>
        void DisplayAlertMessageDialog(string alertMessageHeading, string alertMessageContent, IntPtr parent = default(IntPtr));
        /// <summary>
        /// A call with two strings binds to the title-and-message overload below, because this
        /// overload's second parameter is an IntPtr.
        /// </summary>
        void DisplayErrorMessageDialog(string errorMessage, IntPtr parent = default(IntPtr));
        /// <summary>
        /// Title comes first, then the message body; swapping the arguments compiles without error.
        /// </summary>
        void DisplayErrorMessageDialog(string errorTitleMessage, string errorMessage, IntPtr parent = default(IntPtr));

        void View2DBarcodeDialog(string title, string barcodeData);

        /// <summary>
        /// Parent is required, so callers must pass a handle explicitly, even IntPtr.Zero.
        /// </summary>
        QuestionResponseStatus LaunchQuestionMessageDialog(string questionMessageHeading, string questionMessageContent, IntPtr parent);

        /// <summary>
        /// Returns the ConnectedServicesDialogButtonOptions member for the button the user chose.
        /// inOpenReturn defaults to false.
        /// </summary>
        ConnectedServicesDialogButtonOptions DisplayExpiredSessionAlertMessageDialog(IntPtr parent = default(IntPtr), bool inOpenReturn = false);

        void DisplayNewFeaturesDialog(IntPtr parent = default(IntPtr));

        /// <summary>
        /// Show pop up dialog to user
        /// </summary>
        /// <param name="buttonChoice">Button type to be used in the pop up dialog</param>
        /// <param name="titleText">Title text of pop up dialog</param>
        /// <param name="messageContent">Content text of the message in pop up dialog</param>
        /// <param name="parent">Parent window that will set up Modality.</param>
        MessageResponseStatus LaunchMessageDialog(ButtonSelector buttonChoice, 
                                                  string titleText,
                                                  string messageContent, 
                                                  IntPtr parent);
        /// <param name="buttonPairListWPF">List of button text and button PAIRS to be placed on the dialog.  If NULL button pairs are needed, pass NULL.</param>
        /// <param name="strText">Message text to be displayed in the detail portion of the dialog.</param>
        /// <param name="strTitle">Title text to be displayed in the title bar of the dialog.</param>
        /// <param name="icon">An enumerated type (ALERT, INFO) that will be used to display an icon bitmap with the message.  Not currently used.</param>
        /// <param name="helpID">[IN] A help file index that points to a specific help topic that should be launched when the user clicks the "Help..." button.  If no help file index.</param>   
        /// <param name="launchHelpCenterFunc">The function to launch the volt help file.</param>
        /// <param name="style">Specifies which of the built-in button combinations to use. For possible button combinations see ucConfirmation control.</param>
        uint LaunchWPFAlertDialog(OrderedDictionary buttonPairListWPF,
                                  string strText,
                                  string strTitle,
                                  IntPtr icon,
                                  Justify justify,
                                  JustifyTo justifyTo,
                                  string helpID,
                                  Action<string> launchHelpCenterFunc,
                                  uint style,
                                  bool okToBeepForWPF,
                                  IntPtr parent,
                                  string strCheckBoxText,
                                  ref bool? checkBox);

        /// <summary>
        /// Takes a single SelfHelpHostInitInfo and returns a uint result code.
        /// </summary>
        uint LaunchSelfHelpHost(SelfHelpHostInitInfo data);

        bool LaunchWidget(string displayName, string url);

        /// <summary>
        /// Takes SmartLookInitInfo and returns a uint, like LaunchSelfHelpHost.
        /// </summary>
        uint LaunchSmartLook(SmartLookInitInfo data);
        void InitializeAppFabricInfrastructure(AppFabricInitInfo data);
        /// <summary>
        /// Close and Shutdown are separate members, so an implementation may treat them
        /// differently.
        /// </summary>
        void CloseSelfHelpHost();
        void ShutdownSelfHelpHost();
    }

    /// <summary>
    /// Choices for which buttons to present on the dialog
    /// </summary>
    public enum ButtonSelector
    {
        /// <summary>
        /// One button intending to close the dialog.
        /// </summary>
        eButtonClose,
        /// <summary>
        /// One button intending to acknowledge the dialog.
        /// </summary>
        eButtonOK,
        /// <summary>
        /// Two button intending to acknowledge the dialog or to abort the process.
        /// </summary>
        eButtonOKAndCancel,
        /// <summary>
        /// One button intending to continue the process and close the dialog.
        /// </summary>
        eButtonContinue
    }
}
