/*
 * Holds one shared wrapper that builds, on first access, a view model for a consolidated email
 * window, and tears it down when the view model asks. The view model ties a shared XML-backed
 * email model, a collection view over its email groups, a group-building factory, a proxy, and
 * Send, Cancel and Help commands together. Data arrives asynchronously: the proxy calls
 * EmailInfoForTransactions so the factory builds groups from the model, then polls
 * FinishedDataLoading until the factory reports completion. The view model uses PropertyChanged
 * with the name "CloseViewModel" as a signal. The wrapper answers it by detaching, shutting the
 * view model down and dropping it, so the next access builds a fresh one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using QBMoneyBar.Commands;
using QBMoneyBar.Items;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;
using ManagedCommon.Utils;
using WpfQBMailEdit;
using ManagedCommon.ViewModel;
using ManagedCommon.BusienssObjects;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;


using System.IO;
using System.Xml.Serialization;
using ManagedCommon.Utils.Tracing;
using System.Linq;

namespace QBMoneyBar.ViewModel
{
    public class QBMoneyBarEmailCViewModelWrapper : BusinessBase
    {
        /// <summary>
        /// Created eagerly when the class is first used; the private constructor leaves this as the
        /// only instance.
        /// </summary>
        static readonly QBMoneyBarEmailCViewModelWrapper _Instance = new QBMoneyBarEmailCViewModelWrapper();
        /// <summary>
        /// Null until the first ViewModel read, and null again after CloseViewModel, which makes
        /// the next read build a new view model.
        /// </summary>
        QBMoneyBarEmailCViewModel _ViewModel;
        

        #region Public Interface

        public static QBMoneyBarEmailCViewModelWrapper Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Builds the view model lazily on the first read and returns the same object until
        /// CloseViewModel clears it.
        /// </summary>
        public QBMoneyBarEmailCViewModel ViewModel
        {
            get
            {

                if (_ViewModel == null)
                {
                    try
                    {
                        _ViewModel = new QBMoneyBarEmailCViewModel();
                        // The handler is attached before AcceptSubscriptions, so a close request
                        // raised from that point on already reaches this wrapper.
                        _ViewModel.PropertyChanged += ViewModel_PropertyChanged;
                        _ViewModel.AcceptSubscriptions();
                    }
                    catch (Exception ex)
                    {
                        // The field is non-null here only when the constructor succeeded and a
                        // later step threw; the exception is then traced and passed on to the
                        // caller.
                        if (_ViewModel != null)
                        {
                            ReleaseViewModel();
                        }
                        TraceMessage.Error(ex.ToString());
                        throw;
                    }
                }
                return _ViewModel;
            }
        }

        #endregion Public Interface

        #region Constructors

        private QBMoneyBarEmailCViewModelWrapper()
        {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The property names act as signals from the view model rather than real properties; any
        /// other name is ignored here.
        /// </summary>
        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ReleaseViewModel")
            {
                ReleaseViewModel();
            }
            else if (e.PropertyName == "CloseViewModel")
            {
                CloseViewModel();
            }
        } 
        #endregion

        void ReleaseViewModel()
        {
        }

        /// <summary>
        /// Detaches the handler before Shutdown and then clears the field, so the next ViewModel
        /// read rebuilds. Errors are traced and not passed on.
        /// </summary>
        private void CloseViewModel()
        {
            try
            {
                if (_ViewModel != null)
                {
                    _ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    _ViewModel.Shutdown();
                    _ViewModel = null;
                }
            }
            catch(Exception ex)
            {
                TraceMessage.Error("Error in QBMoneyBarEmailCViewModel::CloseVieweModel" + ex.ToString());
            }
        }

        #region Public Classes
        /// <summary>
        /// View model behind the consolidated email window. Command handlers and subscription
        /// callbacks report failures by raising "CloseViewModel", which the wrapper turns into a
        /// full teardown.
        /// </summary>
        public class QBMoneyBarEmailCViewModel : QBBaseViewModel
        {

            #region creation

            /// <summary>
            /// Model is the shared EmailCModelXml instance, and the collection view wraps its
            /// EmailGroupCollection so the view binds to the model's groups. The shared mail-editor
            /// message is reset so nothing from an earlier window carries over.
            /// </summary>
            public QBMoneyBarEmailCViewModel()
            {

                Model = EmailCModelXml.Instance;

                EmailGroupCollectionView = new ListCollectionView(Model.EmailGroupCollection);

                EmailGroupCollectionFactoryInstance = new EmailGroupCollectionFactory();

                QBProxy = new ProxyToQb();

                Send = new DelegatedCommand(SendImpl);

                Cancel = new DelegatedCommand(CancelImpl);

                Help = new DelegatedCommand(HelpImpl);

                QBMailEdit.msg.ResetEmailMessage();

                // The message is shown for every send method except MAPI.
                if (Model.EmailTechnique != EMailSendMethod.SEND_USING_MAPI)
                {
                    ShouldDisplayMessage = Visibility.Visible;
                }
                else
                {
                    ShouldDisplayMessage = Visibility.Hidden;
                }

                ConsolidatedEmailWindow = null;
            }
            #endregion

            #region QBMoneyBarEmailCCommand
            /// <summary>
            /// Raised by RaiseQBCommand with the item as the sender.
            /// </summary>
            public event EventHandler<EmailCCommandsEventArgs> QBMoneyBarEmailCCommand;
            #endregion QBMoneyBarEmailCCommand

            #region Properties

            #region CollectionView
            public CollectionView EmailGroupCollectionView
            {
                get;
                private set;
            }
            #endregion CollectionView

            #region CollectionFactory

            internal EmailGroupCollectionFactoryBase EmailGroupCollectionFactoryInstance
            {
                get;
                private set;
            }

            #endregion CollectionFactory

            #region model

            public EmailCModelXml Model { get; private set;}

            #endregion

            #region Commands

            public ICommand Send { get; private set; }
            
            public ICommand Cancel { get; private set; }
            
            public ICommand Help { get; private set; }
            
            #endregion
            
            #region WindowClosing
            bool _canBeClosed;
            /// <summary>
            /// Send and Cancel assign this to tell the view the window may close; each assignment
            /// sets the flag and raises change notification.
            /// </summary>
            public bool CanBeClosed
            {
                get
                {
                    return _canBeClosed;
                }
                set
                {
                    _canBeClosed = true;
                    NotifyPropertyChanged("CanBeClosed");
                }
            }
            
            #endregion WindowClosing
            
            #region ShouldDisplayMessage
            Visibility _shouldDisplayMessage;
            public Visibility ShouldDisplayMessage
            {
                get { return _shouldDisplayMessage; }
                set
                {
                    _shouldDisplayMessage = value;
                    NotifyPropertyChanged("ShouldDisplayMessage");
                }
            }
             #endregion


            #region QBProxy

            ProxyToQb QBProxy
            {
                get;
                set;

            }
            #endregion QBProxy

            #region EmailGroupItemSelected
            
            /// <summary>
            /// Stores nothing itself and reads and writes the model's selection; a failing setter
            /// is traced and rethrown.
            /// </summary>
            public EmailGroup EmailGroupItemSelected
            {

                set
                {
                    try
                    {
                        Model.EmailGroupItemSelected = (EmailGroup)value;
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Exception in QBMoneyBarEmailCViewModel::EmailGroupSelected" + ex.ToString());
                        throw;
                    }

                }

                get
                {
                    return Model.EmailGroupItemSelected;
                }
            }

            #endregion EmailGroupItemSelected

            #region SortOnName
            bool? _SortOnNameAscending = new bool?();
            /// <summary>
            /// The sort is applied before the value is stored, so if Process throws, the stored
            /// value and the notification stay unchanged.
            /// </summary>
            public bool? SortOnName
            {
                set
                {
                    SortOnName sortOnName = new SortOnName();
                    sortOnName.Process(value);
                    _SortOnNameAscending = value;
                    NotifyPropertyChanged("SortOnName");
                }
                get
                {
                    return _SortOnNameAscending;
                }
            }
            #endregion SortOnName

            #region ConsolidatedEmailWindow
            /// <summary>
            /// Set from outside; the constructor starts it as null.
            /// </summary>
            public Window ConsolidatedEmailWindow { get; set; }
            #endregion ConsolidatedEmailWindow
            
            #endregion Properties

            #region Public Methods

            #region OnViewLoadComplete
            //Called by the UI when the view gets intialized properly
            public void OnViewLoadComplete()
            {
                // Stores all transactions once the view is ready. On failure it requests teardown
                // and then rethrows, because the window cannot work without them.
                try
                {
                    TraceMessage.Error(MethodBase.GetCurrentMethod().Name);
                    StoreSelectedTransactions<StoreAllTransactions>(new StoreAllTransactions());

                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Error in QBMoneyBarEmailCViewModel::OnViewLoadComplete" + ex.ToString());

                   NotifyPropertyChanged("CloseViewModel");

                    throw; // can't proceed.
                }

            }
            #endregion OnViewLoadComplete

            #region ViewUnloaded
            /// <summary>
            /// Shuts down first and raises "CloseViewModel" even if Shutdown failed. The wrapper
            /// then calls Shutdown a second time, where the null checks skip the factory and the
            /// model but the mail-editor state is reset again.
            /// </summary>
            public void ViewUnloaded()
            {
                try
                {
                    Shutdown();
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception in QBMoneyBarEmailCViewModel::ViewUnloaded" + ex.ToString());
                }
                NotifyPropertyChanged("CloseViewModel");
            }


            #endregion ViewUnloaded

            #region SendImpl

            /// <summary>
            /// Set while a send runs, so a second Send invoked during processing does nothing.
            /// </summary>
            bool _sendNow = false; //reentrancy prevention
            void SendImpl()
            {
                try
                {
                    if (!_sendNow)
                    {
                        _sendNow = true;

                        // Passing the current group as both the old and the new value runs the
                        // active-item handling on the current selection before the send strategy
                        // starts.
                        if (EmailGroupItemSelected != null)
                        {
                            ActiveItemChange activeItemChangeInstance = new ActiveItemChange(Model);
                            EmailGroup selectedEmailGroup = EmailGroupItemSelected;
                            activeItemChangeInstance.Process(ref selectedEmailGroup, selectedEmailGroup);
                        }

                        EmailSendingStrategy strategy = new EmailSendingStrategy();
                        strategy.Process();

                        _sendNow = false;
                        // The window is marked closable only after the sending strategy returns
                        // without throwing.
                        CanBeClosed = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception in QBMoneyBarEmailCViewModel::SendImpl" + ex.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }


            }
            #endregion SendImpl

            #region CancelImpl
            /// <summary>
            /// Only marks the window closable; nothing is sent.
            /// </summary>
            void CancelImpl()
            {
                try
                {
                    CanBeClosed = true;
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception in QBMoneyBarEmailCViewModel::SendImpl" + ex.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }
            #endregion CancelImpl

            #region HelpimpI
            /// <summary>
            /// Uses a fresh proxy rather than the QBProxy property to run the help command.
            /// </summary>
            void HelpImpl()
            {
                try
                {
                    string urlString = "qbw:qbhelp?action=show&hapid=HAP_SEND_MESSAGES&scope=topic&mode=default";

                    ProxyToQb proxyQB = new ProxyToQb();
                    if(proxyQB != null)
                        proxyQB.ExecQBCommand(urlString);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(ex.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }

            #endregion HelpimpI

            #region Shutdown
            /// <summary>
            /// Cleans up the factory and releases the model, then nulls both. Later callbacks
            /// therefore see a null factory: EmailInfoForTransactions does nothing and
            /// FinishedDataLoading returns true. The mail editor's message and tokenize properties
            /// are cleared so the next window starts empty.
            /// </summary>
            public void Shutdown()
            {
                if (EmailGroupCollectionFactoryInstance != null)
                {
                    EmailGroupCollectionFactoryInstance.CleanUp();
                }
                QBMailEdit.msg.ResetEmailMessage();
                QBMailEdit.ClearTokanizeDepencyProperties = true;

                if (Model != null)
                {
                    Model.ReleaseModel();
                }

                EmailGroupCollectionFactoryInstance = null;

                Model = null;
            }
            #endregion

            #region SUBSCRIPTIONS
            /// <summary>
            /// The wrapper calls this right after construction and after hooking PropertyChanged.
            /// </summary>
            public void AcceptSubscriptions()
            {
                QBProxy.AcceptQBMoneyBarEmailCSubscriptions();
            }

            //Callback from ProxyQBM to handle subscription responses.
            public void EmailInfoForTransactions()
            {
                try
                {

                    // A null factory means Shutdown already ran, so a late callback is ignored.
                    if (EmailGroupCollectionFactoryInstance != null)
                    {
                        EmailGroupCollectionFactoryInstance.Create(Model);
                    }
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(ex.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }
            
            // called by QBProxyB for every notification received to check for the end of asynchronous creation
            public bool FinishedDataLoading()
            {
                // Stays false while the factory is still building, so the caller keeps polling.
                // Once CreationCompleted is true, the data-load strategy runs on the collection
                // view and the result becomes true. Exceptions are not rethrown; they give false
                // plus a close request.
                bool dataLoadingFinished = false;
                try
                {
                    if (EmailGroupCollectionFactoryInstance != null)
                    {
                        if (EmailGroupCollectionFactoryInstance.CreationCompleted)
                        {
                            DataLoadFinishedStrategy strategy = new DataLoadFinishedStrategy(Model);
                            strategy.Process(EmailGroupCollectionView);

                            dataLoadingFinished = true;
                        }
                    }
                    else
                    {
                        //if for some reason we do not have the factory object to query for data readiness...exit
                        dataLoadingFinished = true;

                    }
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(ex.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                }

                return dataLoadingFinished;
            }
            #endregion SUBSCRIPTIONS

            #region StoreTransactions
            //Takes a store strategy as a parameter and calls its Process
             internal void StoreSelectedTransactions<TransactionStoreStrategy>(TransactionStoreStrategy strategy) where TransactionStoreStrategy: IStoreTransactionBase, new()
             {
                // A null strategy is rejected with ArgumentNullException; OnViewLoadComplete
                // passes a new StoreAllTransactions, which always passes this check.
                if (strategy != null)
                {
                    strategy.Process();
                }
                else
                {
                    throw new ArgumentNullException("strategy", "is null in QBMoneyBarEmailCViewModel::StoreSelectedTransactions");
                }
            }

            #endregion StoreTransactions

            #region XmlForTransactionsToBeEmailed
            /// <summary>
            /// This method calls the XML generator for Customer Group email and returns
            /// the transactions XML wrapped within an envelope. The envelope contains information
            /// that needs to be generated including email address for every transaction, type of document
            /// and fileNameOfAttachment. The intent is to make it easy for the windev project to unpack
            /// the contents and process them for email generation/saving
            /// </summary>
            /// <returns></returns>
            public string XmlForTransactionsToBeEmailed(int customerRecordNumber)
            {
                // Hands the model to the customer email XML generator and returns its output for
                // the given customer record number.
                XMLGeneratorForCustomerEmail XMLGeneratorForCustomerEmailInstance = new XMLGeneratorForCustomerEmail(this.Model);
                return(XMLGeneratorForCustomerEmailInstance.Process(customerRecordNumber));
            }
            #endregion

            #region OnDoubleClickBatchEmailAttachment
            /// <summary>
            /// Called by d_emailview_cg datawindow in case of double click
            /// </summary>
            public string OnDoubleClickBatchEmailAttachment(int attachmentNum, string attachmentName)
            {
                // Delegates to the model with the attachment number and name from the
                // double-clicked row.
                return Model.GenerateXMLForOpeningAttachment(attachmentNum, attachmentName);
            }
            #endregion

            #region ActiveItemChange
            /// <summary>
            /// The current selection is copied into a local and passed by ref together with the new
            /// group. If Process reassigns the ref, only the local changes, not
            /// EmailGroupItemSelected itself.
            /// </summary>
            public void HandleActiveItemSelectionChange(EmailGroup newEmailGroup)
            {
                ActiveItemChange activeItemChangeInstance = new ActiveItemChange(Model);
                EmailGroup selectedEmailGroup = EmailGroupItemSelected;
                activeItemChangeInstance.Process(ref selectedEmailGroup, newEmailGroup);
            }

            #endregion ActiveItemChange
            
            #region TriggerPropertyChangedNotification
            /// <summary>
            /// Lets outside code raise any notification name, including "CloseViewModel", which
            /// makes the wrapper tear this view model down.
            /// </summary>
            public void TriggerPropertyChangedNotification(string name)
            {
                NotifyPropertyChanged(name);
            }

            #endregion

            #region  RaiseQBCommand
            internal void RaiseQBCommand(object item, CommandKind command)
            {
                // When no handler is attached the command is dropped silently.
                if (QBMoneyBarEmailCCommand != null)
                {
                    QBMoneyBarEmailCCommand(item, new EmailCCommandsEventArgs(command));
                }
            }
            #endregion RaiseQBCommand

            #endregion Public Methods
        }

        #endregion Public Classes
    }
}
